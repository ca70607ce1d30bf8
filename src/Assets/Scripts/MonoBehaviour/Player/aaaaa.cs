/*
 * Drives a hero's aim and fire through the Animator, from the J and K keys or from a UI slider.
 * isFire works as a state flag. It is 2 while idle (set in InIdle), 0 while a key is held and Aim
 * runs each frame, and 1 once releasing both keys has called Fire. Fire records the fire point's
 * position and angle, and ShootBullet later spawns the effect and bullet from pools at those
 * stored values. Init must set hero before Start, which reads the bullet and aim settings from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class aaaaa:MonoBehaviour{
    Animator animator;
    float aimValue;
    float aimSpeed;
    public GameObject aimLine;
    public IHeroType hero;
    protected HeroSkin heroSkin;
    protected Bullet bullet;
    public BulletSkin bulletSkin;
    protected AimAction aimAction;

    public bool isUp;
    int isFire;
    private bool isShoot;

    public Transform firePoint;
    public Vector3 FirePoint;
    public Vector3 FireAngle;

    Slider slider;
    
    private float currentSliderValue;
    private float currentNormal;

    private bool isDown;
    private float sliderDownValue = -1;

    void Start()
    {
        Destroy(GetComponent<NullFunc>());
        firePoint =GetComponentInChildren<FirePoint>().transform;
        animator = GetComponent<Animator>();
       aimLine = GetComponentInChildren<AimLine>().gameObject;
        aimLine.transform.parent.localScale = Vector3.one;
        aimLine.SetActive(false);


        aimSpeed = 20f;
        aimValue = 50f;

        animator = GetComponent<Animator>();
        animator.SetFloat("FireSpeed", 1f);
        IBulletType result;
        result = hero.GetBulletProperty();
        bullet = result.GetBullet();
        bulletSkin = result.GetBulletSkin();
        aimAction = hero.aimAction;
        print(aimAction);
        aimSpeed = hero.GetHero().AimSpeed;

        // Slider value changes drive ManualAim, and releasing the slider through its RepeatButton
        // exit listener fires.
        slider = ShopMain.SM.Slider;
        slider.onValueChanged.AddListener(GetAimSliderValue);
        slider.GetComponent<RepeatButton>().AddExitListen(OnSliderUp, true);
    }

    public void Init(IHeroType hero)
    {
        this.hero = hero;
    }


    void Update()
    {
        if (Input.GetKey(KeyCode.J)&&isFire == 2)
        {
            isFire = 0;
            isUp = true;
        }

        if (Input.GetKey(KeyCode.K)&&isFire ==2)
        {
            isFire = 0;
            isUp = false;
        }

        // Fire runs only on the frame both keys are released while aiming. Setting isFire to 1
        // keeps it from repeating until InIdle sets 2.
        if (!Input.GetKey(KeyCode.J) && !Input.GetKey(KeyCode.K) && isFire == 0)
        {
            isFire = 1;
            Fire();
        }




        if (isFire == 0)
        {
            Aim(isUp);


           
        }
    }

    void Aim(bool up)
    {
        aimLine.SetActive(true);
        animator.SetBool("Collimation", true);
        animator.SetFloat("Aim", aimValue);

        if (up)
        {
            // aimValue runs from 0 to 100, and Up lowers it. With aimSpeed 20 and a fixed step of
            // 0.02 it moves 0.4 per frame.
            aimValue -= aimSpeed * Time.fixedDeltaTime;
        }
        else
        {

            aimValue += aimSpeed * Time.fixedDeltaTime;
        }
        aimValue = Mathf.Clamp(aimValue, 0, 100);

        if(aimAction == AimAction.NoAction)
        {
            // Maps aimValue to the aim line's z angle. 0 gives -80 degrees, 50 gives -160 and 100
            // gives -240.
            aimLine.transform.eulerAngles = new Vector3(0, 0, (aimValue + 50) * -1.6f);
        }

    }




    private void OnSliderUp()
    {
        Fire();
        // Resetting to -1 makes the next slider change take its value as the new reference point.
        sliderDownValue = -1;
        currentNormal = 0;
    }

    private void GetAimSliderValue(float value)
    {
        aimLine.SetActive(true);
        animator.SetBool("Collimation", true);
        animator.SetFloat("Aim", aimValue);
        if (sliderDownValue == -1)
        {
            sliderDownValue = value;
        }
        currentSliderValue = value;
        ManualAim();
    }

    private void ManualAim()
    {
        // At either limit, a drag further outward moves sliderDownValue to 50 from the current
        // value, so aimValue stays pinned. Example: at 100 with the slider still rising, it
        // becomes current minus 50 and aimValue is exactly 100.
        if (aimValue <= 0 && currentSliderValue - sliderDownValue < currentNormal)
        {
            sliderDownValue = currentSliderValue + 50;
        }
        else if (aimValue >= 100 && currentSliderValue - sliderDownValue > currentNormal)
        {
            sliderDownValue = currentSliderValue - 50;
        }


        // Example: pressed at 10 and dragged to 30 gives an aimValue of 70. currentNormal keeps
        // this offset so the next call can tell which way the drag moves.
        aimValue = 50 + (currentSliderValue - sliderDownValue);
        currentNormal = currentSliderValue - sliderDownValue;

    }

    public void Fire()
    {
        Debug.Log("Fire");
        animator.SetBool("Collimation", false);
        animator.SetFloat("Shot", aimValue);
        animator.SetTrigger("Fire");
        FirePoint = firePoint.position;
        FireAngle = firePoint.eulerAngles;
        aimLine.SetActive(false);
    }

    protected void FireEnd()
    {
        aimValue = 50;
        animator.SetTrigger("Idle");
    }



    void InIdle()
    {
        isFire = 2;
        isShoot = false;
    }

    protected void ShootBullet()///动画事件
    {////////////////////////////////////////////////////////特效
        // isShoot limits this animation event to one bullet per shot until InIdle clears it.
        if (isShoot)
            return;
        isShoot = true;
        if (bulletSkin.FireEffect != null)
            GenericityPool<Effect>.GetGameObject(bullet.BulletUrl, bulletSkin.FireEffect, FirePoint, Quaternion.Euler(0, 0, -FireAngle.z)).Play(null);

        // Uses the angles saved in Fire, with the bullet turned 180 degrees about y when aimAction
        // is NoAction.
        Bullet flyShoot = GenericityPool<Bullet>.GetGameObject(bullet.BulletUrl, bulletSkin.BulletSKIN, FirePoint, Quaternion.Euler(FireAngle.x, aimAction == AimAction.NoAction ? 180 : 0, -FireAngle.z));
        flyShoot.Fire();
    }

}
