// Stand-in for the game's login server: one account as that server keeps it (in memory only).
namespace ServerStandIn
{
    public class Account
    {
        // The name the player logs in with (UserLandMessage.Account).
        public string Name;

        public string Password;

        // The server user code, made at registration; the data server knows the player by it (AllInfo.OnlyCode).
        public string UserCode;

        // UserLandMessage.IsBan as the client reads it: "0" for a normal account.
        public string IsBan = "0";

        // Set by ACTIVE with the code the player typed.
        public bool Active;

        public string ActiveCode;
    }
}
