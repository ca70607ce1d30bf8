// Stand-in for the ironSource ads SDK (IronSource.Agent, IronSourceEvents): there is no ad network here. A shown ad
// plays for one frame, then the SDK's IronSourceEvents object raises its events, as the SDK does on the main thread.
// No rewarded video is ever filled; an interstitial is ready once loaded.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
    private static IronSource agent;

    public static IronSource Agent
    {
        get
        {
            if (agent == null)
            {
                agent = new IronSource();
            }
            return agent;
        }
    }

    public bool RewardedVideoFilled;
    public bool InterstitialReady;
    public IronSourceBannerSize BannerSize;
    public IronSourceBannerPosition BannerPosition;

    /// <summary>
    /// Returns the RewardedVideoFilled flag, which this class never sets, so it is false by
    /// default; the ironSource SDK reports whether its network has a video ready.
    /// </summary>
    public bool isRewardedVideoAvailable()
    {
        return RewardedVideoFilled;
    }

    public void showRewardedVideo()
    {
        if (RewardedVideoFilled)
        {
            IronSourceEvents.Raise(IronSourceEvents.RewardedVideoShown);
        }
    }

    /// <summary>
    /// The interstitial is ready at once and no event is raised; the SDK loads over the network and
    /// reports readiness through its events.
    /// </summary>
    public void loadInterstitial()
    {
        InterstitialReady = true;
    }

    public void showInterstitial()
    {
        if (InterstitialReady)
        {
            InterstitialReady = false;
            IronSourceEvents.Raise(IronSourceEvents.InterstitialShown);
        }
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        BannerSize = size;
        BannerPosition = position;
    }
}

public class IronSourceEvents : MonoBehaviour
{
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<string> onRewardedVideoAdClosedDemandOnlyEvent;
    public static event Action onInterstitialAdShowSucceededEvent;

    private static IronSourceEvents instance;
    private readonly Queue<Action> pending = new Queue<Action>();

    internal static void Raise(Action ad)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("IronSourceEvents");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<IronSourceEvents>();
        }
        instance.pending.Enqueue(ad);
    }

    internal static void RewardedVideoShown()
    {
        if (onRewardedVideoAdEndedEvent != null) onRewardedVideoAdEndedEvent();
        if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent();
    }

    internal static void InterstitialShown()
    {
        if (onInterstitialAdShowSucceededEvent != null) onInterstitialAdShowSucceededEvent();
    }

    void Update()
    {
        while (pending.Count > 0)
        {
            pending.Dequeue()();
        }
    }
}

public class IronSourcePlacement
{
}

public class IronSourceBannerSize
{
    public static IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER");

    public string Description;

    public IronSourceBannerSize(string description)
    {
        Description = description;
    }
}

public enum IronSourceBannerPosition
{
    TOP,
    BOTTOM
}
