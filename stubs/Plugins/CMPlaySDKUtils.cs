// Stand-in for the CMPlay (vendor) SDK's first-run reports: written to the log; nothing is sent.
public class CMPlaySDKUtils
{
    public static readonly CMPlaySDKUtils Instance = new CMPlaySDKUtils();

    public void ReportFirstData(object step)
    {
        ReportFirstData(step, 0);
    }

    public void ReportFirstData(object step, int value)
    {
        UnityEngine.Debug.Log("[CMPlay] first data " + step + " " + value);
    }
}
