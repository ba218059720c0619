using MoreMountains.TopDownEngine;

namespace Dradaria.Extensions
{
    public static class CharacterExtensions
    {
        /// <summary>
        /// The character as T when it is one (a live Unity object), else false and null.
        /// </summary>
        public static bool TryCast<T>(this Character character, out T result) where T : Character
        {
            result = character as T;
            return result != null;
        }
    }
}
