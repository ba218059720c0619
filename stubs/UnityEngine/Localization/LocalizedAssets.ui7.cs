// Stand-in for Unity Localization's LocalizedSprite: a reference to a localized sprite asset,
// held as data (there are no asset tables here).
using System;

namespace UnityEngine.Localization
{
    [Serializable]
    public partial class LocalizedSprite
    {
    }
}
