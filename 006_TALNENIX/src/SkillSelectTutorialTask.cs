/*
 * Opens a new-skill popup and keeps the step open while any of the enemies found at initialization
 * remain alive. If none are alive at start, it completes at once. Once the popup closes, the first
 * time the hero walks while enemies live, a warning panel plays once with the game paused. After a
 * warning, the step completes only when every enemy is gone and the warning has finished playing.
 * Without a warning, it completes as soon as the enemies are gone.
 */
using System;
using System.Collections;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using TALNENIX.World;
using Welnoria.Localization;
using MoreMountains.TopDownEngine;
using UnityEngine;
using MoreMountains.Tools;
using Dradaria.Network;

[Serializable]
public class SkillSelectTutorialTask : TutorialTask
{
	public Welnoria.DataLibrary dataLibrary;
	public UILocalization textToShow;
	
	protected EnemyActor[] _enemies;
	protected bool _isPlayingWarning;
	protected bool _isWarned;
	
	/// <summary>
	/// Static, so every instance shares it, and Initialization sets it back to null.
	/// </summary>
	public static SkillUnlockData SelectedUnlock;
	
	protected override bool Initialization()
	{
		_enemies = FindObjectsByType<EnemyActor>(FindObjectsSortMode.None);
		SelectedUnlock = null;
		return base.Initialization();
	}
	
	public override void DoStart()
	{
		base.DoStart();
		if (!CheckEnemiesAlive())
		{
			DoComplete();
			return;
		}
		
		var popup = PopupManager.OpenPopup(PopupType.NewSkillPopup)
			.gameObject
			.MMGetComponentNoAlloc<NewSkillPopup>();

		var seasonId = 3;
		var chapter = 0;
		popup.SetUp(seasonId, chapter);
		HeroSkillEvent.Register(OnHeroSkillEvent);
	}

	public override void DoComplete()
	{
		base.DoComplete();
		HeroSkillEvent.Unregister(OnHeroSkillEvent);
	}
	
	protected virtual void OnHeroSkillEvent(HeroSkillEventTypes type, SkillBaseSO skill)
	{
	}

	protected override void DoUpdate()
	{
		base.DoUpdate();
		
		// While the popup is active, no warning or completion check runs, so the step can only
		// finish after the popup closes.
		if (PopupManager.GetPopup(PopupType.NewSkillPopup).isActiveAndEnabled)
		{
			return;
		}
		
		if (CheckEnemiesAlive() && MMSingleton<HeroManager>.Instance.Hero.MovementState.CurrentState == CharacterStates.MovementStates.Walking && !_isWarned)
		{
			ShowWarning();	
		}
		
		// 警告程序在播放时，技能选择还是不能关闭。
		// 警告之后，只有怪物死亡后，技能选择关闭。
		// 警告之前，怪物死光，技能自动关闭。
		if (_isWarned)
		{
			// 警告后怪物死光，提示警告无效。
			if (!CheckEnemiesAlive() && !_isPlayingWarning)
			{
				DoComplete();
			}
		}
		else
		{
			// 警告前怪物死光，技能自动关闭。
			if (!CheckEnemiesAlive())
			{
				DoComplete();
			}
		}
	}

	protected virtual void ShowWarning()
	{
		if (_isPlayingWarning)
		{
			return;
		}
		
		_isPlayingWarning = true;
		StartCoroutine(PlayWarningPanel());
	}

	protected virtual IEnumerator PlayWarningPanel()
	{
		// This is set before the panel shows, so DoUpdate stops triggering warnings and switches
		// to the post-warning branch right away.
		_isWarned = true;
		TopDownEngineEvent.Trigger(TopDownEngineEventTypes.Pause, null);
		MMSingleton<TutorialPanel>.Instance.Show(180);
		MMSingleton<TutorialPanel>.Instance.ToggleText(true);
		
		MMSingleton<TutorialPanel>.Instance.SetText(MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.GetLocalizedText(textToShow.initialGuid));
		yield return StartCoroutine(MMFade.FadeCanvasGroup(MMSingleton<TutorialPanel>.Instance.CanvasGroup, .3f, 1));
            
		// Unscaled waits are needed because the game is paused. The sequence runs a 0.3 s fade-in,
		// a 3 s hold, a 0.3 s fade-out, then a 1 s grace period during which completion stays
		// blocked.
		yield return MMCoroutine.WaitForUnscaled(3f);
            
		yield return StartCoroutine(MMFade.FadeCanvasGroup(MMSingleton<TutorialPanel>.Instance.CanvasGroup, .3f, 0f));
		MMSingleton<TutorialPanel>.Instance.Hide();
		
		TopDownEngineEvent.Trigger(TopDownEngineEventTypes.UnPause, null);
		yield return MMCoroutine.WaitForUnscaled(1f);
		_isPlayingWarning = false;
	}
	
	protected virtual bool CheckEnemiesAlive()
	{
		// Only the snapshot taken at initialization counts. Null or inactive entries count as
		// dead.
		for (int i = 0; i < _enemies.Length; i++)
		{
			if(_enemies[i] != null && _enemies[i].gameObject.activeInHierarchy)
				return true;
		}
		
		return false;
	}
	
	public override void Reset()
	{
		// Clearing this lets the warning show again on a later run.
		_isWarned = false;
		
		MMSingleton<TutorialPanel>.Instance.Reset();
		StopAllCoroutines();
	}
}
