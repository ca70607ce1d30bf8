/*
 * Runs an AI fighter's aiming state: while it is active, the AI's aim tilts toward the player's
 * height each frame and then moves on to firing. It asks to switch to Fire after one second of
 * aiming, or at once when a 20-unit ray along the aim line hits a collider tagged Body or Head. A
 * LineRenderer found in the scene draws the aim line, and a helper object parented to the aim line
 * gives the ray its direction.
 */
using AI;
using UnityEngine;

namespace AI.State
{
    public class AimState : AiState
    {
        private bool isTriggerPlayer;
        private bool isUp;
        private float timer;
        private float aimTimer = 1f;
        private Transform target;
        private Vector3 playerPos;
        private Transform transform;
        private RaycastHit hit;
        private MoveBehaviour Player;
        private Hero hero;
        private LineRenderer lr;
        public AimState(int weight)
        {
            this.weight = weight;
            playerState = PlayerState.Aim;
        }
        /// <summary>
        /// Finds the scene object named LineRenderer and creates one aiAimLine object per state;
        /// the left player is taken as the target.
        /// </summary>
        public AimState(AiController ac, int weight)
        {
            this.ac = ac;
            this.weight = weight;
            transform = ac.transform;
            lr = GameObject.Find("LineRenderer").GetComponent<LineRenderer>();
            target = new GameObject("aiAimLine").GetComponent<Transform>();
            Player = GameController.Instance.leftPlayer;
        }
        public override void OnStateEnter()
        {
            playerPos = Player.transform.position;
            hero = ac.shootBehaviour.hero.GetHero();
            // A dead player sends the AI back to Idle; otherwise aiming restarts at 50.
            if (Player.shootBehaviour.isDie)
            {
                ac.ChangeCurrentState(PlayerState.Idle);
            }
            else
            {
                ac.shootBehaviour.aimValue = 50;
                ac.shootBehaviour.Aim();
            }
            // Zero local position and rotation make target.right match the aim line's own right
            // axis, which the raycast uses as its direction.
            target.parent = ac.shootBehaviour.aimLine.transform;
            target.localPosition = Vector3.zero;
            float angle = 0;
            target.localEulerAngles = new Vector3(0, 0, angle);
        }
        /// <summary>
        /// 如果瞄准超过1秒，则尝试进入开火状态
        /// </summary>
        public override void ChangeState()
        {
            ac.ChangeCurrentStateByCondition(PlayerState.Fire);
        }
        public override void OnStatProceed()
        {
            // The timer keeps running across frames and resets to 0 after each one-second request.
            timer += Time.deltaTime;
            if (timer >= aimTimer)
            {
                timer = 0;
                ChangeState();
            }
            // hit is filled by the raycast below, so the line ends at the previous frame's hit
            // point.
            lr.SetPosition(0, ac.shootBehaviour.aimLine.transform.position);
            lr.SetPosition(1, hit.point);
            if (Physics.Raycast(ac.shootBehaviour.aimLine.transform.position, target.right.normalized, out hit, 20))
            {
                // A body or head hit requests Fire and skips this frame's aim change.
                if (hit.collider.CompareTag("Body") || hit.collider.CompareTag("Head"))
                {
                    ChangeState();
                    return;
                }
            }
            Aim();
        }
        /// <summary>
        /// 瞄准条件，当前不能是Move状态，受击的情况下不能进入瞄准状态
        /// </summary>
        public override bool CanNotChangeState()
        {
            // Returns true when a change is allowed, meaning the AI is not moving and not hit.
            return ac.playerState != PlayerState.Move && !ac.shootBehaviour.isHit;
        }
        private void Aim()
        {
            CheckPlayerPosition();
            // A player above the AI lowers aimValue and one below raises it, at aimSpeed per
            // second, and Aim then applies the new value.
            if (isUp)
            {
                ac.shootBehaviour.aimValue -= ac.shootBehaviour.aimSpeed * Time.deltaTime;
            }
            else
            {
                ac.shootBehaviour.aimValue += ac.shootBehaviour.aimSpeed * Time.deltaTime;
            }
            ac.shootBehaviour.Aim();
        }
        /// <summary>
        /// 检测玩家的位置，上下
        /// </summary>
        private void CheckPlayerPosition()
        {
            // When isTriggerPlayer is set, the last up/down direction is kept.
            if (isTriggerPlayer) return;
            playerPos = Player.transform.position;
            if (playerPos.y - transform.position.y > 0)
            {
                isUp = true;
            }
            else
            {
                isUp = false;
            }
        }
    }
}
