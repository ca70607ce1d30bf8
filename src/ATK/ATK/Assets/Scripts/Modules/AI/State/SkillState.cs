/*
 * AI state tied to the current hero's skill: it keeps that skill and the left player from
 * GameController, and on each tick checks the opponent's state, its hero type and its own health.
 */
using AI;
using UnityEngine;

namespace AI.State
{
    public class SkillState : AiState
    {
        private MoveBehaviour player;
        private HeroSkill skill;
        public SkillState(AiController ac, int weight)
        {
            this.ac = ac;
            // The cast fails if the current shootBehaviour is not an AiShoot, so this constructor
            // should only run after SetInitPosition.
            ac.shootBehaviour = (AiShoot)ac.shootBehaviour;
            skill = ac.shootBehaviour.heroSkill;
            this.weight = weight;
            player = GameController.Instance.leftPlayer;
        }
        public SkillState(int weight)
        {
            this.weight = weight;
        }
        public override void OnStateEnter()
        {
        }
        public override bool CanNotChangeState()
        {
            // A roll of 1 to 10 no higher than weight passes, so weight 3 passes about 30% of the
            // time.
            return UnityEngine.Random.Range(1, 11) <= weight;
        }
        public override void OnStatProceed()
        {
            if (player.CheckPlayerState(PlayerState.Reload) && (CheckPlayerHero(HeroType.Bazooka) || CheckPlayerHero(HeroType.Sniper)))
            {//玩家在换弹，且开枪范围较大(大炮，狙击)
            }
            else if ((player.CheckPlayerState(PlayerState.Aim) && (CheckPlayerHero(HeroType.Bazooka) || CheckPlayerHero(HeroType.Sniper) || CheckPlayerHero(HeroType.Revolver))) ||
                (ac.shootBehaviour.currnetHp <= 50))
            {//玩家在瞄准,自己掉血量
            }
        }
        /// <summary>
        /// Compares against the opponent's current hero, so it needs player.shootBehaviour to be
        /// set.
        /// </summary>
        private bool CheckPlayerHero(HeroType type)
        {
            return player.shootBehaviour.hero.GetHero().HeroType == type;
        }
    }
}
