// Missing from the first commit: Define.XRandom and Define.MRandom, the seeded randoms that both sides of an
// online battle share (GameStartInfo.XSeed for the battle, MSeed for the moving things), so that each client
// draws the same numbers as the server: a linear congruential sequence from RandomSeed.
namespace Define
{
    public static class XRandom
    {
        public static int RandomSeed;
        public static int CurrentRandomNum;

        /// <summary>
        /// next number of the sequence, in [min, max)
        /// </summary>
        public static float Range(float min, float max)
        {
            CurrentRandomNum = (int)(((long)CurrentRandomNum * 9301 + 49297) % 233280);
            return min + (max - min) * CurrentRandomNum / 233280f;
        }
    }

    public static class MRandom
    {
        public static int RandomSeed;
        public static int CurrentRandomNum;

        /// <summary>
        /// next number of the sequence, in [min, max)
        /// </summary>
        public static float Range(float min, float max)
        {
            CurrentRandomNum = (int)(((long)CurrentRandomNum * 9301 + 49297) % 233280);
            return min + (max - min) * CurrentRandomNum / 233280f;
        }
    }
}
