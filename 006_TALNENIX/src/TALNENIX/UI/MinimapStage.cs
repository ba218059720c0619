using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class MinimapStage : MonoBehaviour
    {
        public Text StageText;
        // Start is called before the first frame update
        void Start()
        {
            // Shows the dungeon's chapter number as the stage label.
            StageText.text = $"Stage {DungeonManager.Instance.Chapter}";
        }
    }
}
