/*
 * Holds colour codes as six-digit hex strings with no leading '#': one reward colour and a list of
 * four colours.
 */
namespace TALNENIX.Common
{
    public static partial class Constant
    {
        public static class Color
        {
            public static readonly string REWARD_COLOR = "3A85AA";

            public static readonly string[] RARITY_COLORS = new string[]
            {
              "FFFFFF",
              "B8DE77",
              "41CFFD",
              "A158CE"
            };
        }
    }
}
