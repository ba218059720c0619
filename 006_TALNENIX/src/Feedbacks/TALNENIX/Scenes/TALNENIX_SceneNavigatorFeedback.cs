using TALNENIX.Scenes;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using MyBox;
using UnityEngine;

namespace Feedbacks.TALNENIX.Scenes
{
    /// <summary>
    /// This feedback lets you define a destination scene to load when played
    /// </summary>
    [FeedbackPath("TALNENIX/Scenes/Scene Navigator")]
    public class TALNENIX_SceneNavigatorFeedback : MMF_Feedback
    {
        /// <summary>
        /// With no scene reference set this gives an empty name, and that empty name is still
        /// passed to the navigator.
        /// </summary>
        private string SceneName => SceneToLoad?.SceneName ?? "";

        [Tooltip("the name of the destination scene")]
        public SceneReference SceneToLoad;
        
        [Tooltip(
            "the loading mode to use to load the destination scene : " +
            "- direct : uses Unity's SceneManager API" +
            "- MMSceneLoadingManager : the simple, original MM way of loading scenes" +
            "- MMAdditiveSceneLoadingManager : a more advanced way of loading scenes, with (way) more options")]
        public MMLoadScene.LoadingSceneModes Mode = MMLoadScene.LoadingSceneModes.MMSceneLoadingManager;

        /// <summary>
        /// On init, runs the base initialization
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="index"></param>
        public override void Initialization(MMF_Player owner, int index)
        {
            // Only runs the base setup; there is no extra state to prepare.
            base.Initialization(owner, index);
        }

        /// <summary>
        /// On Play, triggers the scene loading event
        /// </summary>
        /// <param name="position"></param>
        /// <param name="attenuation"></param>
        protected override void CustomPlayFeedback(Vector3 position, float attenuation = 1.0f)
        {
            // There is no FeedbackTypeAuthorized check here, so the global switch pattern used by
            // the other feedbacks does not apply.
            if (!Active) { return; }
            
            // The load is sent through SceneNavigator, not through MMLoadScene, so Mode only picks
            // which loading path the navigator uses.
            MMPersistentSingleton<SceneNavigator>.Instance.LoadScene(SceneName, Mode);
        }
    }
}
