/*
 * Plays the Kiki movement timeline once as a tutorial step, using an achievement score as saved
 * progress. DoStart completes at once when the score shows the step is already done. Otherwise it
 * points the camera at Kiki, loads the movement timeline into the cutscene director and subscribes
 * to the director's stopped event. When the director stops, the score is raised, the game is saved
 * and the camera goes back to the hero.
 */
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Timeline;
using Welnoria;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Playables;

public class KikiMovementTask : TimelineTutorialTask
{
    [SerializeField] private DataLibrary dataLibrary;
    [SerializeField] private AchievementData progressData;
    public override void DoStart() 
    {
        base.DoStart();

        // Progress is read from the runtime clone, not the serialized asset, so changes made
        // during play count. A missing asset counts as 0.
        var achievementData = progressData ? progressData.runtimeClone as AchievementData : null;
        int currentProgress = achievementData != null ? achievementData.CurrentScore : 0;
        
        // A score of 1 or more means this step already ran, so the cutscene is not replayed.
        if (currentProgress >= 1)
        {
            DoComplete();
            return;
        }

        var cutscene = VillageCutscene.Instance;
        if (cutscene == null || cutscene.director == null || cutscene.kikiMoveTimeline == null) return;
        var settings = cutscene.cameraController;
        Transform kikiTransform = cutscene.kikiTransform;
        kikiTransform.gameObject.SetActive(true);
        
        if (settings != null && kikiTransform != null)
        {
            settings.StopFollowingHero();
            settings.StartFollowing(kikiTransform, 0);
        }

        cutscene.director.playableAsset = cutscene.kikiMoveTimeline;
        // The director is also used by the suction task, so OnCutsceneEnd removes this handler
        // after it runs.
        cutscene.director.stopped += OnCutsceneEnd;
        OnTutorialTriggerEvent(cutscene.director);
    }

    public override void DoComplete()
    {
        base.DoComplete();
    }

    private async void OnCutsceneEnd(PlayableDirector aDirector)
    {
        var achievementData = progressData ? progressData.runtimeClone as AchievementData : null;
        
        if (achievementData != null)
        {
            // For example, a score of 0 becomes 1, which the next DoStart treats as already done.
            // The save is awaited before the camera is handed back to the hero.
            achievementData.CurrentScore++;
            await TALNENIXSaveLoadManager.Instance.SaveAsync(false);
        }

        var cutscene = VillageCutscene.Instance;
        var settings = cutscene?.cameraController;
        
        if (settings != null)
        {
            settings.StartFollowingHero();
        }

        aDirector.stopped -= OnCutsceneEnd;
    }
}
