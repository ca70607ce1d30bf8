// Missing from the first commit: a coin of Reward mode (Resources "Reward/Coin"), sent by RewardManager's
// GenerateGoldEffect for effectGold each; normal 1 takes it from the gold to the gamble pot, -1 back from the pot
// to the gold, in 0.5 s (a guess). As it arrives it counts on the gold and pot texts and swells the icon it reaches,
// then goes back to the pool.
using UnityEngine;

/// <summary>
/// 奖励金币
/// </summary>
public class RewardCoin : Effect
{
    private const float flyTime = 0.5f;

    private float normal;

    private int gold;

    private Vector3 startPos;

    private float timer;

    public override void Play(Transform parent, float normal)
    {
        PlayAndDontDestroy(parent);
        this.normal = normal;
        gold = RewardManager.Instance.effectGold;
        startPos = transform.position;
        timer = 0;
    }

    void Update()
    {
        RewardManager reward = RewardManager.Instance;
        Transform target = normal > 0 ? reward.gambleTransform : reward.goldTransform;
        timer += Time.deltaTime;
        transform.position = Vector3.Lerp(startPos, target.position, timer / flyTime);
        if (timer < flyTime) return;
        if (normal > 0)
        {
            reward.ReduceCurrentGold(gold);
            reward.GambleGoldShow(gold);
        }
        else
        {
            reward.CurrentGoldShow(gold);
            reward.ReduceCurrentDeposit(gold);
        }
        reward.GambleCoinScale();
        Destroy();
    }
}
