/*
 * Labels the stage panel from the map node currently selected in AdventureModeMapManager, drawing
 * once at Start and again whenever Draw is called.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class AdventureModeStageView : MonoBehaviour
    {
        public Text stageText;

        protected virtual void Start()
        {
            Draw();
        }

        public virtual void Draw()
        {
            if (!stageText) return;
            
            // Reads the static selected node directly, so it must be set before this view starts;
            // Normal and Elite get fixed labels and any other type leaves the text unchanged.
            var mapType = AdventureModeMapManager.selectedNode.mapNodeData.type;
            
            switch (mapType)
            {
                case AdventureModeMapType.Normal:
                    stageText.text = "NORMAL STAGE";
                    break;
                case AdventureModeMapType.Elite:
                    stageText.text = "ELITE STAGE";
                    break;
                default:
                    // 기본적으로 아무 작업도 하지 않음
                    break;
            }
        }

    }
}
