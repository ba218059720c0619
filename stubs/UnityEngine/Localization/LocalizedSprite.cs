// Stand-in for Unity Localization's LocalizedSprite (a localized sprite reference); the game only
// declares a field of it, so it holds nothing.
namespace UnityEngine.Localization
{
    [System.Serializable]
    public partial class LocalizedSprite
    {
    }
}
