// Missing from the first commit: the rest of the partial Define.BulletScreen (Const.cs): Enum, the kind of a
// bullet-screen message, that BulletScreen.Type packs into the byte Type_.
namespace Define
{
    public partial class BulletScreen
    {
        public enum Enum : byte
        {
        }
    }
}
