/*
 * A popup whose return action loads the village scene by its navigator key through the scene
 * loading manager.
 */
#nullable disable
using TALNENIX.Scenes;
using MoreMountains.Tools;
using UnityEngine.Serialization;

namespace TALNENIX.UI
{
    public class AdventureModeFailPopup : BasePopup
    {
        public virtual void OnClickReturn()
        {
            MMPersistentSingleton<SceneNavigator>.Instance.LoadScene(SceneNavigatorKey.VILLAGE, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
        }
    }
}
