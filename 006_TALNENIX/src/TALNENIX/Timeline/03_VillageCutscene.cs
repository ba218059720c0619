/*
 * VillageCutscene is a singleton that holds the director, the two timelines, the camera controller
 * and a transform for the village cutscenes. The feedback finds a KikiSuctionTask in the scene and
 * starts its second cutscene, then raises OnCutsceneComplete when that finishes. If no such task
 * exists, it raises OnCutsceneSkip instead. A flag blocks replays while a cutscene is running.
 */
using System;
using TALNENIX.Common;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.Scripting.APIUpdating;
using UnityEngine.Timeline;

namespace TALNENIX.Timeline
{
    public class VillageCutscene : MMSingleton<VillageCutscene>
    {
        public PlayableDirector director;
        [Tooltip("마을 진입 후 ‘키키 이동’ 연출 Timeline")]
        public TimelineAsset kikiMoveTimeline;
        [Tooltip("던전 진입 전 ‘키키 빨려들어가기’ 연출 Timeline")]
        public TimelineAsset kikiSuctionTimeline;
        public TALNENIXCinemachineCameraController cameraController;
        public Transform kikiTransform;
    }

    [FeedbackPath("TALNENIX/Cutscenes/Village Second Cutscene Trigger")]
    public class VillageSecondCutsceneTriggerFeedback : MMF_Feedback
    {
        public UnityEvent OnCutsceneComplete;
        public UnityEvent OnCutsceneSkip;

        private bool _isTriggered = false;

        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1)
        {
            // The flag is set only when a task is found and cleared in the completion callback.
            // Plays while a cutscene is running are ignored, and if the callback never runs, the
            // feedback stays blocked.
            if (_isTriggered) return;

            var kikiSuctionTask = UnityEngine.Object.FindFirstObjectByType<KikiSuctionTask>();
            if (kikiSuctionTask != null)
            {
                _isTriggered = true;
                kikiSuctionTask.TriggerSecondCutscene(() =>
                {
                    OnCutsceneComplete?.Invoke();
                    _isTriggered = false;
                });
            }
            else
            {
                OnCutsceneSkip?.Invoke();
            }
        }
    }
}
