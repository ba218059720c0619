// Stand-in for MoreMountains.Tools' scene loaders: MMSceneLoadingManager and
// MMAdditiveSceneLoadingManager load the target scene directly (there is no loading screen scene);
// a loading manager placed in a scene shows its loading animation and completes on the next frame.
// MMLoadScene holds the loading modes.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MoreMountains.Tools
{
    public partial class MMLoadScene : MonoBehaviour
    {
        public enum LoadingSceneModes { SceneManager, MMSceneLoadingManager, MMAdditiveSceneLoading }
    }

    public partial class MMSceneLoadingManager : MonoBehaviour
    {
        public GameObject LoadingAnimation;
        public GameObject LoadingCompleteAnimation;

        public static void LoadScene(string sceneToLoad) => SceneManager.LoadScene(sceneToLoad);

        protected virtual void Start()
        {
            if (LoadingAnimation != null) LoadingAnimation.SetActive(true);
            if (LoadingCompleteAnimation != null) LoadingCompleteAnimation.SetActive(false);
            StartCoroutine(CompleteNextFrame());
        }

        IEnumerator CompleteNextFrame()
        {
            yield return null;
            LoadingComplete();
        }

        protected virtual void LoadingComplete()
        {
            if (LoadingAnimation != null) LoadingAnimation.SetActive(false);
            if (LoadingCompleteAnimation != null) LoadingCompleteAnimation.SetActive(true);
        }
    }

    public partial class MMAdditiveSceneLoadingManager : MonoBehaviour
    {
        public static void LoadScene(string sceneToLoad, string loadingSceneName) => SceneManager.LoadScene(sceneToLoad);
    }
}
