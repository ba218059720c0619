using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    /// <summary>
    /// One chapter of the battle lobby. It is locked until one of its stages can be entered, and
    /// entering it remembers the chapter and loads the dungeon at its furthest enterable stage.
    /// </summary>
    public class ChapterSelectSlot : MonoBehaviour
    {
        [SerializeField] private DungeonTree chapter;
        [SerializeField] private Button button;
        [SerializeField] private GameObject lockObject;

        public int ChapterNumber => chapter.ChapterNumber;
        public Button Button => button;

        public void UpdateState()
        {
            if (lockObject != null)
            {
                lockObject.SetActive(!CanEnter());
            }
        }

        public bool CanEnter()
        {
            return chapter.CheckCanPlayChapter();
        }

        public void Enter()
        {
            if (!CanEnter())
            {
                return;
            }

            var runtimeChapter = chapter.relatedLibraryObject.GetRuntimeDataObjectByInitialGuid(chapter.initialGuid) as DungeonTree;
            var stage = runtimeChapter.stageNodes.Where(x => x.IsEnterable).OrderByDescending(x => x.StageNumber).First();
            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Set(LocalSaveKey.LAST_PLAYED_CHAPTER, ChapterNumber);
            var sceneParam = new SceneLoadParams(runtimeChapter.initialGuid, stage.stageID, stage.stageSetting);
            MMPersistentSingleton<SceneNavigator>.Instance.LoadScene(SceneNavigatorKey.DUNGEON, sceneParam, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
        }
    }
}
