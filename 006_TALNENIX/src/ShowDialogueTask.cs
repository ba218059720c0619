/*
 * Shows a list of localized lines one after another in a box spawned from a prefab, which follows
 * the hero at a fixed offset. Initialization makes the listed buttons and toggles non-interactive,
 * and Reset and OnDisable give that back. StartDialogue builds the box. PlayNextDialogue and
 * AutoNextDialogue then start each other as coroutines: each line stays up for messageDuration,
 * fades out, waits transitionTime, and the next one fades in. After the last line the box is
 * destroyed and the task completes. The two cached waits the loop yields on are created only in
 * Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TALNENIX.Manager;
using TALNENIX.UI;
using Dradaria;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

[Serializable]
public class ShowDialogueTask : TutorialTask
{
	public List<LocalizedString> dialogues;
	public DialogueBox dialogueBoxPrefab;
	[Tooltip("the color of the text")]
	public Color textColor = Color.white;
	[Tooltip("the color of the text background.")]
	public Color textBackgroundColor = Color.black;
	[Tooltip("the font that should be used to display the text")]
	public Font textFont;
	[Tooltip("the size of the font")]
	public int textSize = 40;
	[Tooltip("the text alignment in the box used to display the text")]
	public TextAnchor alignment = TextAnchor.MiddleCenter;
	[Tooltip("the duration of the in and out fades")]
	public float fadeDuration = 0.2f;
	[Tooltip("the time between two dialogues ")]
	public float transitionTime = 0.2f;
	public Vector3 offset = Vector3.zero;
	
	[Tooltip("if this is set to true, the character will be able to move while dialogue is in progress")]
	public bool canMoveWhileTalking = true;
	
	public float messageDuration = 3.0f;

	/// <summary>
	/// Each path is resolved with GetComponentByPath. A path that resolves to nothing logs a
	/// warning and is skipped.
	/// </summary>
	public List<string> disableButtonPaths = new List<string>();
	public List<string> disableTogglePaths = new List<string>();
	
	protected DialogueBox _dialogueBox;
	protected bool _playing;
	/// <summary>
	/// Index of the next line to show. It returns to 0 when the list runs out and again in Reset.
	/// </summary>
	protected int _currentIndex;
	protected WaitForSeconds _transitionTimeWFS;
	protected WaitForSeconds _messageDurationWFS;
	/// <summary>
	/// Only components that were actually found and disabled are kept, so restoring touches exactly
	/// those.
	/// </summary>
	protected List<Button> _disabledButtons = new List<Button>();
	protected List<Toggle> _disabledToggles = new List<Toggle>();

	protected override bool Initialization()
	{
		DisableClickableObjects();
		return base.Initialization();
	}

	protected virtual void DisableClickableObjects()
	{
		for (int i = 0, size = disableButtonPaths.Count; i < size; i++)
		{
			var button = disableButtonPaths[i].GetComponentByPath<Button>();
			if (button == null)
			{
				D.Warn($"{name}:{GetType()}:Init - Disable collider not found, disableButtonPaths={disableButtonPaths[i]}");
				continue;
			}

			button.interactable = false;
			_disabledButtons.Add(button);
		}
		
		for (int i = 0, size = disableTogglePaths.Count; i < size; i++)
		{
			var toggle = disableTogglePaths[i].GetComponentByPath<Toggle>();
			if (toggle == null)
			{
				D.Warn($"{name}:{GetType()}:Init - Disable collider not found, disableButtonPaths={disableTogglePaths[i]}");
				continue;
			}

			toggle.interactable = false;
			_disabledToggles.Add(toggle);
		}
	}

	protected virtual void RestoreClickableObjects()
	{
		foreach (var button in _disabledButtons)
		{
			// The null check skips components destroyed since they were disabled, because a
			// destroyed Unity object compares equal to null.
			if (button != null) button.interactable = true;
		}
		_disabledButtons.Clear();
		
		foreach (var toggle in _disabledToggles)
		{
			if (toggle != null) toggle.interactable = true;
		}
		_disabledToggles.Clear();
	}
	
	public override void DoStart()
	{
		base.DoStart();
		StartDialogue();
	}
	
	protected override void DoUpdate()
	{
		base.DoUpdate();
		// A destroyed box converts to false, so tracking stops once PlayNextDialogue destroys it
		// at the end of the list.
		if (_dialogueBox)
		{
			_dialogueBox.transform.position = MMSingleton<HeroManager>.Instance.Hero.transform.position + offset;	
		}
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
		
		// The _playing flag stops a second call from spawning another box, but the coroutine below
		// still starts again.
		if (!_playing)
		{
			_dialogueBox = Instantiate(dialogueBoxPrefab);
			_dialogueBox.transform.position = MMSingleton<HeroManager>.Instance.Hero.transform.position + offset;
			_dialogueBox.ChangeColor(textBackgroundColor, textColor);
			if (textFont != null)
			{
				_dialogueBox.DialogueText.font = textFont;
			}
			// A size of 0 keeps whatever font size the prefab already has.
			if (textSize != 0)
			{
				_dialogueBox.DialogueText.fontSize = textSize;
			}
			_dialogueBox.DialogueText.alignment = alignment;
			_playing = true;
		}
		
		StartCoroutine(PlayNextDialogue());
	}
    
	protected virtual IEnumerator PlayNextDialogue()
	{
		if (_dialogueBox == null) yield break;
        
		if (_currentIndex != 0)
		{
			_dialogueBox.FadeOut(fadeDuration);
			yield return _transitionTimeWFS;
		}

		// An empty list lands here on the first pass, so the box is destroyed and the task
		// completes without ever showing text.
		if (_currentIndex >= dialogues.Count)
		{
			_currentIndex = 0;
			Destroy(_dialogueBox.gameObject);
			_playing = false;
			
			DoComplete();
			yield break;
		}
        
		if (_dialogueBox.DialogueText != null)
		{
			_dialogueBox.FadeIn(fadeDuration);
			_dialogueBox.DialogueText.text = dialogues[_currentIndex].GetLocalizedString();
		}

		// The index advances even when DialogueText is null, so a missing text component skips
		// lines instead of stalling.
		_currentIndex++;
		StartCoroutine(AutoNextDialogue());
	}
    
	public override void DoComplete()
	{
		if (_isCompleted) return;
		
		_isCompleted = true;
		_completeTime = Dradaria.Network.NetworkService.Instance.NowUnixSecond;
		// Feedback plays immediately, before any minimum wait.
		completeTaskFeedback?.PlayFeedbacks();
		
		// Wait for `minWaitCompleteSeconds` seconds
		if (minWaitCompleteSeconds > 0)
		{
			StartCoroutine(WaitMinSecondsAndCompleteRoutine());
		}
		else
		{
			// Reset status.
			ResetStatus();
            
			// Disable task ui.
			gameObject.SetActive(false);
        
			TutorialTaskEvent.Trigger(TutorialTaskEventTypes.Complete, this);
		}
	}
	
	protected override IEnumerator WaitMinSecondsAndCompleteRoutine()
	{
		// Realtime wait, so it is not affected by the time scale.
		yield return new WaitForSecondsRealtime(minWaitCompleteSeconds);
		
		// Reset status.
		ResetStatus();
        
		// Disable task ui.
		gameObject.SetActive(false);
			
		TutorialTaskEvent.Trigger(TutorialTaskEventTypes.Complete, this);
	}
	
	protected virtual void ResetStatus()
	{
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
	
	protected virtual IEnumerator AutoNextDialogue()
	{
		// WaitForSeconds runs on scaled time, so a zero time scale holds the current line on
		// screen.
		yield return _messageDurationWFS;
		StartCoroutine(PlayNextDialogue());
	}
		
	public override void Reset()
	{
		base.Reset();
		RestoreClickableObjects();
		
		_currentIndex = 0;
		// The waits capture the current transitionTime and messageDuration, so edits to those
		// fields only take effect after the next Reset.
		_transitionTimeWFS = new WaitForSeconds(transitionTime);
		_messageDurationWFS = new WaitForSeconds(messageDuration);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Completion calls SetActive(false), which lands here, so finishing the task also
		// re-enables the disabled controls.
		RestoreClickableObjects();
	}
}
