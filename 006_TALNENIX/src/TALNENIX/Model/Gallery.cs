/*
 * Defines the authored gallery assets, where each meta belongs to a hero type and lists its
 * pictures, each unlocked at a chapter and stage, plus completion rewards. It also defines the
 * saved progress that records collected rewards and, per meta, the indexes of collected pictures.
 */
using TALNENIX.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class GalleryConfigSO : ScriptableObject
    {
        public List<GalleryMetaSO> MetaList = new();
    }

    [System.Serializable]
    public class GalleryMetaSO : ScriptableObject
    {
        public string Title;
        public string Story;

        public HeroType CharacterType;
        public List<GalleryPictureSO> PictureList = new();
        public List<RewardMeta> CompleteRewards = new();
    }

    public class GalleryPictureSO : ScriptableObject
    {
        public string PictureTitle;
        public LocalizedSprite LocalizedSprite;
        public int UnlockChapter;
        public int UnlockStage;
    }

    [System.Serializable]
    public class LocalGalleryMetaData
    {
        public List<int> CollectedRewards = new();
        public List<LocalGalleryMeta> MetaList = new();
    }
    [System.Serializable]
    public class LocalGalleryMeta
    {
        public int Idx;
        public List<int> PictureIdxCollection = new();
    }
}
