/*
 * Plays a timeline received through the cutscene trigger event while characters are frozen. It
 * switches on the brain of each active enemy 0.3 s before the end, then unfreezes characters and
 * completes. The event is listened to only while the object is enabled.
 */
using System;
using System.Collections;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class TimelineTutorialTask : ShowCustomUIPanelTask
{
	protected PlayableDirector _timeline;
	
	protected virtual void OnTutorialTriggerEvent(PlayableDirector timeline)
	{
		_timeline = timeline;
		if(_timeline)
			_timeline.Play();
		
		// 让玩家和怪物暂停。
		LevelManager.Instance.FreezeCharacters();
		StartCoroutine(WaitTimelineClip());
	}

	protected virtual IEnumerator WaitTimelineClip()
	{
		float duration = _timeline ? (float)(_timeline.duration) : 0f;
		// For a 5 s timeline, brains switch on at 4.7 s of scaled time, and unfreeze and
		// completion follow at 5.0 s.
		yield return new WaitForSeconds(duration - .3f);
		
		ActiveLegion();
		
		yield return new WaitForSeconds(.3f);
		// 让玩家和怪物继续执行。避免镜头时还能操作。
		LevelManager.Instance.UnFreezeCharacters();
		
		DoComplete();
	}

	protected virtual void ActiveLegion()
	{
		var enemies =FindObjectsByType<TALNENIX.World.EnemyActor>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
		foreach(var enemy in enemies)
		{
			enemy.ActiveBrain = true;
		}
	}
	
	/// <summary>
	/// The base method is not called here, so enabling only registers for the trigger event.
	/// </summary>
	protected override void OnEnable()
	{
		CutsceneTutorialTriggerEvent.Register(OnTutorialTriggerEvent);
	}

	protected override void OnDisable()
	{
		CutsceneTutorialTriggerEvent.Unregister(OnTutorialTriggerEvent);
	}
}
