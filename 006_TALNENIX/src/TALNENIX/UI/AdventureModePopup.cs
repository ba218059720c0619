/*
 * Adventure mode popup that awaits the map manager's ShowMap when started, returns to the village
 * scene through SceneNavigator, and opens the event shop page through PageContainer.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Scenes;
using Cysharp.Threading.Tasks;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.UI
{
    public class AdventureModePopup : MonoBehaviour
    {
        /// <summary>
        /// Start returns to Unity at the first await, so the rest of the frame does not wait for
        /// the map to finish showing.
        /// </summary>
        protected async void Start()
        {
            await MMSingleton<AdventureModeMapManager>.Instance.ShowMap();
        }
        
        public void OnClickBack()
        {
            MMPersistentSingleton<SceneNavigator>.Instance.LoadScene(SceneNavigatorKey.VILLAGE, MoreMountains.Tools.MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
        }
        
        public void OnClickEventShop()
        {
            MMSingleton<PageContainer>.Instance.ShowPage(PageType.AdventureModeEventShopPage);
        }
    }
}
