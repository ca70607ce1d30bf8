/*
 * Handles a player hero's shooting. Aiming is a small state machine in slider: 0 idle, 1 aiming, 2
 * fire requested. On PC, keys drive it inside FixedUpdate; on touch, the slider callbacks and the
 * operation panel do. In both cases FixedUpdate fires on 2 and returns slider to 0. The class also
 * adds weapon damage at Init, scales HP by scene, applies incoming damage with talents, and routes
 * death by fight mode: single fights show a result, while group fights swap to the next hero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerShoot : ShootBehaviour
{
    [HideInInspector]
    public int isLimit = 0;
    public bool isSlider;
    public bool isSlider_;

    private bool UpKey;
    private bool DownKey;
    private bool CurrentKey;
    private bool lastUpKey;
    private bool LastDownKey;

    public bool isKeyDown_;
    public bool isUp_;

    [HideInInspector]
    public bool once;
    private GameObject winRes;
    public string whichPlayer;
	private float exChangeCD = 5.7f;
	public bool isSliderUse = true;
	/// <summary>
	/// After 1.5 s, sets RecordWinTime.open and destroys every Bubble in the scene.
	/// </summary>
	private  IEnumerator WaitBlackChange()
	{
		yield return new WaitForSeconds(1.5f);
		RecordWinTime.open = true;

		Bubble[] bubbleAll = FindObjectsOfType<Bubble>();
		foreach (Bubble b in bubbleAll)
		{
			Destroy(b.gameObject);
		}
	}

	/// <summary>
	/// Places the right winner logo 35 units above this hero's UI display and plays the win sound.
	/// </summary>
	void LogoWinnerRight()
	{
		UiController uui = FindObjectOfType<UiController>();

		Vector3 pos = uiDisplay.transform.position;

		Vector3 logoPos = new Vector3(pos.x, pos.y + 35f, pos.z);

		uui.winnerLogoR.transform.position = logoPos;
		SoundManager.instance.Play("winIcon");
	}

	void LogoWinnerLeft()
	{
		UiController uui = FindObjectOfType<UiController>();

		Vector3 pos = uiDisplay.transform.position;

		Vector3 logoPos = new Vector3(pos.x, pos.y + 35f, pos.z);

		uui.winnerLogoL.transform.position = logoPos;
		SoundManager.instance.Play("winIcon");
	}



	protected override void FixedUpdate ()
	{
        // Time.deltaTime returns the fixed step inside FixedUpdate, so both BST cooldowns drop
        // once per physics step.
        BST.groudCD -= Time.deltaTime;
        BST.missCD -= Time.deltaTime;
         
        base.FixedUpdate();
        if (GameController.Instance.isPc)
        {
            // Keys are read only when the previous shot has ended, the hero is not hit, and the
            // mover allows shooting.
            if (isFireEnd && !isHit && moveBehaviour.shootBehaviourEnabled)
            {
                DownKey = Input.GetKey(operation.DownKey);
                UpKey = Input.GetKey(operation.UpKey);
                CurrentKey = DownKey || UpKey;
                if (isAim)
                {
                    // Edge detection: only a key pressed this step and not the last one starts
                    // aiming, and it sets the aim direction.
                    if (UpKey && !lastUpKey)
                    {
                        slider = 1;
                        isUp = true;
                    }
                    if (DownKey && !LastDownKey)
                    {
                        slider = 1;
                        isUp = false;
                    }
                }
            }
            // While isAim is false, the key history is cleared, and aiming is re-allowed only once
            // both keys are released, so a held key cannot start a new aim.
            if (!isAim)
            {
                lastUpKey = false;
                LastDownKey = false;
                isKeyDown = false;
                if (!CurrentKey) isAim = true;
            }
            // Releasing both keys during an aim turns it into a fire request.
            if (slider == 1 && !CurrentKey)
            {
                slider = 2;
            }
            lastUpKey = UpKey;
            LastDownKey = DownKey;
            if (slider == 1)
            {
                if (isUp)
                {
                    PcAim(true);
                }
                else
                {
                    PcAim(false);
                }
            }
            else if (slider == 2)
            {
                Fire();
                slider = 0;
                aimLine.SetActive(false);
            }
            // L triggers the skill for the left side and UpArrow for the right, only when heroSkin
            // is set.
            if (operation.isLeft && Input.GetKeyDown(KeyCode.L) && heroSkin != null)
            {
                heroSkill.OnButtonClick(null);
            }else if (!operation.isLeft && Input.GetKeyDown(KeyCode.UpArrow) && heroSkin != null)
            {
                heroSkill.OnButtonClick(null);
            }
        }
        else
        {
            // On touch, slider reaches 2 through OnSliderUp or the operation panel.
            if (slider == 2)
            {
                Fire();
                slider = 0;
                aimLine.SetActive(false);
            }
        }
	}

    public bool isKeyDown
    {
        get
        {
            return isKeyDown_;
        }

        set
        {
            isKeyDown_ = value;
        }
    }

    public bool isUp
    {
        get
        {
            return isUp_;
        }

        set
        {
            isUp_ = value;
        }
    }

    /// <summary>
    /// The left side always takes the left aim slider; the right side keeps its current one if the
    /// UI has no right slider.
    /// </summary>
    void Start()
    {
        OnStart();
        isLimit = 0;
        if (operation.isLeft)
        {
            aimSlider = UiController.Instance.leftAimSlider;
        }
        else
        {
            if (UiController.Instance.rightAimSlider != null) aimSlider = UiController.Instance.rightAimSlider;
        }
        SetAimSlider();
    }

    /// <summary>
    /// Online, adds attack from the player's weapon data: Common mode uses the weapon of
    /// HeroInfoDict[3], and other modes use HeroInfoDict[Index]. Offline, attack comes from
    /// Weapon.NewAtk with fixed arguments. The switch button then gets this hero's swap cooldown.
    /// </summary>
    public override void Init(Transform parent, IHeroType hero, Operation operation, int Index, params Talent[] talents)
    {
        base.Init(parent, hero, operation, Index, talents);
        if (GameController.connected)
        {
            extraAttributes.addDamage += CrossScene.AllInfo.PlayerOwn.playerown[this.hero.GetHero().HeroType.ToString()].
                WeaponInfo[GameController.Instance.fightMode == FightMode.Common ? HeroListInfo.Instance.HeroInfoDict[3].weapon : HeroListInfo.Instance.HeroInfoDict[Index].weapon].Attack;
        }
        else
        {
            extraAttributes.addDamage += Define.Weapon.NewAtk(hero.GetHero().HeroType, 0, 1, 1, 1, 0, 0.5f, 0.5f);
        }
        if (moveBehaviour.switchBtn != null)
        {
            moveBehaviour.switchBtn.SetButtonCD(Index, hero.GetHero().ExChangeCD);
        }
    }

    /// <summary>
    /// "networking" scales hp by the rank's HPAdd, "daytime_nobody" uses the base rule, and other
    /// scenes keep hp unchanged. Current HP is reset to hp in every case.
    /// </summary>
    protected override void InitHp(bool isLeft)
    {
        switch (GameController.Instance.currentScene)
        {
            case "networking":
                hp = (int)(hp * Define.Fame.set[RankFameManager.Instance.CurrentRank].HPAdd);
                break;
            case "daytime_nobody":
                 base.InitHp(isLeft);
                break;
        }
        currnetHp = hp;
    }

    public override void Resurgence()
    {
        RemoveForbidChangerHero();
        base.Resurgence();
    }

    /// <summary>
    /// Restores the slider's pressed look, then starts an aim only from idle and only when shooting
    /// is allowed.
    /// </summary>
    public override void OnSliderDown()
    {
        if (!aimSlider.interactable)
        {
            aimSlider.interactable = true;
            handleRectImage.color = aimSlider.colors.pressedColor;
        }
        if (!isFireEnd || isHit || !moveBehaviour.shootBehaviourEnabled || !isAim) return;
        if (slider == 0)
        {
            slider = 1;
        }
    }

    /// <summary>
    /// A release during an aim (1) becomes a fire request (2). isAim is restored and the press
    /// origin reset.
    /// </summary>
    public override void OnSliderUp()
    {
        if(!isAim) isAim = true;
        if (slider == 1)
        {
            slider = 2;
        }
        ResetSliderData();
    }


    /// <summary>
    /// The first value after a reset becomes the press origin; -1 marks that no origin is set yet.
    /// </summary>
    public override void GetAimSliderValue(float value)
    {
        if (slider == 2) return;

        if (isFireEnd && !isHit)
        {
            currentSliderValue = value;
            if (sliderDownValue == -1)
            {
                sliderDownValue = currentSliderValue;
            }
            if (aimType == AimType.Manual)
            {
                ManualAim();
            }
        }
    }

	private void AutoAim()
    {
        Aim();
        if(currentSliderValue < sliderDownValue)
        {
            isUp = true;
        }
        else if(currentSliderValue > sliderDownValue)
        {
            isUp = false;
        }
    }

    /// <summary>
    /// aimValue is 50 plus the offset from the origin. When aimValue is already at a limit and the
    /// drag pushes further, the origin is moved 50 away so reversing responds at once. Example:
    /// origin 200 and value 140 give -10. With the next value at 130, -70 &lt; -60, so the origin
    /// becomes 180 and aimValue becomes 0.
    /// </summary>
    private void ManualAim()
    {
        if (!isAim || slider != 1) return;
        if (aimValue <= 0 && currentSliderValue - sliderDownValue < currentNormal)
        {
            sliderDownValue = currentSliderValue + 50;
        }
        else if(aimValue >= 100 && currentSliderValue - sliderDownValue > currentNormal) 
        {
            sliderDownValue = currentSliderValue - 50;
        }
        currentNormal = currentSliderValue - sliderDownValue;
        aimValue = 50 + currentNormal;
    }

    private void ChangeAimType()
    {
        if (aimType == AimType.Manual)
        {
            aimType = AimType.Auto;
        }
        else aimType = AimType.Manual;
    }

    private void ChangeAutoDirection()
    {
        aimSpeed = -aimSpeed;
    }

    /// <summary>
    /// Up lowers aimValue and down raises it, by aimSpeed per second of fixed time.
    /// </summary>
    private void PcAim(bool up)
    {
        Aim();
        if (up)
        {
            aimValue -= aimSpeed * Time.fixedDeltaTime;
        }
        else
        {
            aimValue += aimSpeed * Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// Repeat deaths are ignored. Common mode shows the network result or fireworks. Group mode
    /// locks swapping and asks the controller for the next hero. isStart is cleared in every case.
    /// </summary>
    public override void Die()
    {
        if (isDie) return;
        base.Die();
        if (GameController.Instance.fightMode == FightMode.Common)
        {
			if (GameController.Instance.currentScene == "networking")
			{
				ResultManager.Instance.ResultShow(operation.isLeft, GameController.Instance.currentScene, GameController.Instance.currentScene == "networking");
			}
			else
			{
				moveBehaviour.PlayFireworks("daytime_nobody");
			}
        }
        else if (GameController.Instance.fightMode == FightMode.Group)
        {
            ForbidChangerHero();
            moveBehaviour.ExChangeHeroByDie();
        }
        GameController.Instance.isStart = false;
    }

    public override void OnTakeDamage(float _damage, bool ishit, bool ishead, Define.ServerFire fire, bool igonre)
    {
        // Damage applies only while canNotTakeDamage is true. Hit talents run with damage already
        // stored and before it is subtracted, and damage is cut to an int, so 37.9 takes 37.
        if (!canNotTakeDamage) return;
        isHead = ishead;
        damage = _damage;
        ExecuteTalent(TalentType.Hit);
        ExecuteTalentAgain(TalentType.Hit);
        CheckIsLimit(currnetHp - (int)damage);
        currnetHp -= (int)damage;
        UiController.Instance.DisplayDataShow(operation.isLeft, headSpine.position, "-" + (int)damage, 0.6f);
        haemalStrand.ReduceHaemal(currnetHp,hp);
        if (currnetHp <= 0)
        {
            Die();
        }
        else
        {
            if (ishead)
            {
                SoundManager.instance.Play(heroSkin.HeadHitSound);
            }
            if (ishit) Hit();
        }
        ResetTalent(TalentType.Hit);
        isHead = false;
    }

    /// <summary>
    /// Left side only. The parameter is the HP after the hit, while this.currnetHp is still the HP
    /// before it. Example: hp 1000, 250 before and 100 damage give 150/1000 = 0.15 &lt; 0.2.
    /// isLimit then becomes 1 if the right player's HP is above 250, otherwise 2, and it is never
    /// set again while nonzero.
    /// </summary>
    private void CheckIsLimit(float currnetHp)
    {
        if (!operation.isLeft) return;
        if(isLimit == 0 && currnetHp / hp < 0.2f )
        {
            if (GameController.Instance.rightPlayer.shootBehaviour.currnetHp > this.currnetHp)
            {
                isLimit = 1;
            }
            else isLimit = 2;
        }
    }
}
