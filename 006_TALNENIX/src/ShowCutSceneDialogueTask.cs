/*
 * Runs a node-based dialogue as a tutorial step. Initialization draws the prefab through the
 * DialogueManager, DoStart starts the named node, and Update completes the task once the manager's
 * dialogue runner stops running. While the dialogue runs, the task can freeze characters and hold
 * an animator bool on the hero. ResetStatus undoes both, either at once or after
 * minWaitCompleteSeconds of unscaled time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TALNENIX.Manager;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

[Serializable]
public class ShowCutSceneDialogueTask : TutorialTask
{
	public string nodeName;
	public GameObject dialoguePrefab;

	public bool canMoveWhileTalking = true;
	
	protected override bool Initialization()
	{
		MMSingleton<DialogueManager>.Instance.DrawDialogue(dialoguePrefab);
		return base.Initialization();
	}
	
	public override void DoStart()
	{
		base.DoStart();
		StartDialogue();
	}
	
	protected virtual void StartDialogue()
	{
		if (!canMoveWhileTalking)
		{
			LevelManager.Instance.FreezeCharacters();	
		}
		
		// Update animator parameter
		if (animatorParam.Length > 0)
		{
			Hero._animator.UpdateAnimatorBool(animatorParam, true);
		}
		MMSingleton<DialogueManager>.Instance.StartDialogue(nodeName);
	}
	
	protected override void Update()
	{
		base.Update();
		// This is polled every frame, but the _isCompleted guard in DoComplete makes every call
		// after the first do nothing.
		if (!MMSingleton<DialogueManager>.Instance.dialogueRunner.IsDialogueRunning)
		{
			DoComplete();
		}
	}
	
	public override void DoComplete()
	{
		if (_isCompleted) return;
		
		_isCompleted = true;
		_completeTime = Dradaria.Network.NetworkService.Instance.NowUnixSecond;
		// The dialogue is removed right away, so it is gone even while the optional minimum wait
		// is still running.
		MMSingleton<DialogueManager>.Instance.RemoveDialogue();
		
		// Wait for `minWaitCompleteSeconds` seconds
		if (minWaitCompleteSeconds > 0)
		{
			StartCoroutine(WaitMinSecondsAndCompleteRoutine());
		}
		else
		{
			completeTaskFeedback?.PlayFeedbacks();
		
			// Reset status.
			ResetStatus();
        
			gameObject.SetActive(false);
        
			MMSingleton<DialogueManager>.Instance.RemoveDialogue();
			
			TutorialTaskEvent.Trigger(TutorialTaskEventTypes.Complete, this);
		}
	}
	
	protected override IEnumerator WaitMinSecondsAndCompleteRoutine()
	{
		// Realtime wait, so a paused or slowed time scale does not stretch the delay.
		yield return new WaitForSecondsRealtime(minWaitCompleteSeconds);
		
		completeTaskFeedback?.PlayFeedbacks();
		
		// Reset status.
		ResetStatus();
        
		gameObject.SetActive(false);
			
		TutorialTaskEvent.Trigger(TutorialTaskEventTypes.Complete, this);
	}
	
	protected virtual void ResetStatus()
	{
		// This mirrors StartDialogue and unfreezes only if the start froze, so canMoveWhileTalking
		// must not change between start and completion.
		if (!canMoveWhileTalking)
		{
			LevelManager.Instance.UnFreezeCharacters();		
		}
		
		// Update animator parameter
		if (animatorParam.Length > 0)
		{
			Hero._animator.UpdateAnimatorBool(animatorParam, false);
		}
	}
}
