using System;
using DG.Tweening;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using MoreMountains.Tools;
using MyBox;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    /// <summary>
    /// 어드벤처 모드 스테이지 클리어 타입과 연결된 클리어 타이틀 스프라이트 딕셔너리.
    /// </summary>
    [Serializable]
    public class DungeonTypeClearTitleDictionary : SerializableDictionary<AdventureModeMapType, Sprite>
    {
        //유니티에서 사용하기 위한 클래스.
    }
    /// <summary>
    /// 어드벤처 모드 스테이지 클리어 팝업.
    /// </summary>
    public class AdventureModeStageClearPopup : BasePopup
    {
        /// <summary>
        /// 클리어에 성공하여 보여질 타이틀.
        /// </summary>
        public Image titleImage;

        /// <summary>
        /// 던전 타입별 클리어 타이틀 스프라이트.
        /// </summary>
        public DungeonTypeClearTitleDictionary clearTitleSpriteDict = new DungeonTypeClearTitleDictionary();

        /// <summary>
        /// 팝업을 연다.
        /// </summary>
        public override void Open()
        {
            base.Open();

            // The title sprite changes only if an image is assigned and the selected node's map
            // type has an entry; otherwise the prefab sprite stays.
            if (titleImage)
            {
                AdventureModeMapType dungeonType = AdventureModeMapManager.selectedNode.mapNodeData.type;
                if (clearTitleSpriteDict.TryGetValue(dungeonType, out Sprite clearTitleSprtie))
                {
                    titleImage.sprite = clearTitleSprtie;
                }
            }
        }
        public virtual void OnClickReturn()
        {
            // Returns to the adventure map scene through the loading manager, then closes this
            // popup.
            MMPersistentSingleton<SceneNavigator>.Instance.LoadScene(SceneNavigatorKey.ADVENTURE_MODE_MAP,
                MoreMountains.Tools.MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
            Close();
        }
    }
}
