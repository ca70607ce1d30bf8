// Missing from the first commit: one friend's entry in the friends list (FriendItem): renown, win streak, online or not.
public class PlayerInfo
{
    public int prestigeNum;
    public int straightNum;
    public bool isOnLine;
}
