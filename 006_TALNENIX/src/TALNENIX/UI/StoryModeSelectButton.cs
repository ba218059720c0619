/*
 * Story-mode button label: shows the furthest playable stage as "Stage …". It uses the runtime
 * clones of all DungeonTree data objects in the TALNENIX data library.
 */
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class StoryModeSelectButton : MonoBehaviour, IBattleModeSelectButton
    {
        [SerializeField] private Text stageText;

        public void SetUp()
        {
            var dungeonTreeList = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX).GetAllInitialDataObjectsByType(typeof(DungeonTree))
                    .Select(x => x.runtimeClone as DungeonTree).ToList();

            // An empty chapter list shows stage 1-1.
            if (dungeonTreeList == null || dungeonTreeList.Count == 0)
            {
                stageText.text = "Stage 1-1";
                return;
            }
            
            // The highest-numbered chapter that can be played. If none can be played, the label is
            // left as it was.
            var lastEnterableChapter = dungeonTreeList.OrderByDescending(x => x.ChapterNumber).FirstOrDefault(x => x.CheckCanPlayChapter());

            if (lastEnterableChapter != null)
            {
                // The highest-numbered enterable stage in that chapter. For example, if stages 1–3
                // of 5 are enterable, stage 3's stageID is shown. If none are enterable, the label
                // falls back to the chapter's stage 1.
                var enterableNode = lastEnterableChapter.stageNodes.OrderByDescending(x => x.StageNumber).FirstOrDefault(x => x.IsEnterable);
                if (enterableNode == null)
                {
                    stageText.text = $"Stage {lastEnterableChapter.ChapterNumber}-1";
                    return;
                }
                
                stageText.text = "Stage " + enterableNode.stageID;
            }
        }
    }
}
