/*
 * Drives the Kiki suction tutorial step in two phases. DoStart only shows Kiki, and the cutscene
 * plays later, when TriggerSecondCutscene is called with an optional callback. Completion raises
 * the achievement score, saves, returns the camera to the hero and invokes the stored callback
 * once.
 */
using System;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Timeline;
using Welnoria;
using MoreMountains.Tools;
using UnityEngine;

public class KikiSuctionTask : TimelineTutorialTask
{
    private Action _onCutsceneComplete;
    [SerializeField] private DataLibrary dataLibrary;
    [SerializeField] private AchievementData progressData;

    public override void DoStart()
    {
        base.DoStart();
        var achievementData = progressData ? progressData.runtimeClone as AchievementData : null;
        int currentProgress = achievementData != null ? achievementData.CurrentScore : 0;
        
        // A score of 2 or more means the suction step is done. base.DoComplete is called directly
        // so that this class's override does not raise the score again or save.
        if (currentProgress >= 2)
        {
            base.DoComplete();
            return;
        }
        
        var suctionKiki = VillageCutscene.Instance.kikiTransform;
        if (suctionKiki != null)
        {
            suctionKiki.gameObject.SetActive(true);
        }
    }
    
    public void TriggerSecondCutscene(Action onComplete = null)
    {
        // Stored before the checks below, so even the early DoComplete invokes it.
        _onCutsceneComplete = onComplete;
        
        var cutscene = VillageCutscene.Instance;
        // Without a cutscene, director or timeline there is nothing to play, so the step completes
        // at once. Progress is still raised and the callback still runs.
        if (cutscene == null || cutscene.director == null || cutscene.kikiSuctionTimeline == null)
        {
            DoComplete();
            return;
        }
        
        var settings = cutscene.cameraController;
        Transform kikiTransform = cutscene.kikiTransform;
        
        if (settings != null && kikiTransform != null)
        {
            settings.StopFollowingHero();
            settings.StartFollowing(kikiTransform, 0);
        }

        cutscene.director.playableAsset = cutscene.kikiSuctionTimeline;
        OnTutorialTriggerEvent(cutscene.director);
    }

    public override async void DoComplete()
    {
        var achievementData = progressData ? progressData.runtimeClone as AchievementData : null;
        
        if (achievementData != null)
        {
            achievementData.CurrentScore++;
            await TALNENIXSaveLoadManager.Instance.SaveAsync(false);
        }

        var cutscene = VillageCutscene.Instance;
        var settings = cutscene?.cameraController;
        
        if (settings != null)
        {
            settings.StartFollowingHero();
        }

        _onCutsceneComplete?.Invoke();
        // Cleared after invoking, so a repeated DoComplete does not call the same callback twice.
        _onCutsceneComplete = null;
        
        base.DoComplete();
    }
}
