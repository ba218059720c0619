/*
 * A popup whose return action sends the player back to the village scene through the scene
 * navigator's loading manager.
 */
#nullable disable
using TALNENIX.Scenes;
using MoreMountains.Tools;
using UnityEngine.Serialization;

namespace TALNENIX.UI 
{
    public class AdventureModeClearPopup : BasePopup
    {
        public virtual void OnClickReturn()
        {
            MMPersistentSingleton<SceneNavigator>.Instance.BackToVillage(null, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
        }
    }
}
