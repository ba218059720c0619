/*
 * Serializable pairing of a name string with a TimelineAsset, so both can be set together in the
 * Unity inspector.
 */
using UnityEngine.Timeline;

namespace Cutscene
{
    [System.Serializable]
    public struct TimelineSet
    {
        public string nameToPlay;
        public TimelineAsset timelineAsset;
    }
}
