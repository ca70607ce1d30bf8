// Stand-in for the Umeng analytics Unity SDK: the events are written to the log; nothing is sent.
namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId)
        {
            UnityEngine.Debug.Log("[Umeng] event " + eventId);
        }
    }

    public static class GA
    {
        public static void ProfileSignIn(string userId)
        {
            UnityEngine.Debug.Log("[Umeng] sign in " + userId);
        }
    }
}
