/*
 * Shows a boss-name animation chosen by name. A serialized list binds each name to an Animator
 * prefab. The first time a name is played, Play instantiates its prefab under attachment and hands
 * the instance to a cache that later calls check first. Before showing a name, every cached
 * instance is hidden, and the requested one is then reactivated and its Idle state restarted.
 * Setup runs lazily on the first Play, so later edits to bossNameList are not picked up.
 */
using System;
using System.Collections.Generic;
using Dradaria;
using Dradaria.Extensions;
using UnityEngine;

namespace Cutscene
{
	[Serializable]
	public class BossNameSet
	{
		public string nameToPlay;
		public Animator animatorToPlay;
	}

	public class BossNameAnimationHandler : MonoBehaviour
	{
		public Transform attachment;
		public List<BossNameSet> bossNameList;

		public string currentNameToPlay;
		
		// Privates

		protected bool _initialized;
		protected Dictionary<string, Animator> _bossNameDict;
		protected Dictionary<string, Animator> _animCachingDict;
		
		
		// Methods
		
		protected virtual void Initialization()
		{
			if (_initialized) return;
			
			_bossNameDict = new Dictionary<string, Animator>();
			foreach (var bossName in bossNameList)
			{
				// Dictionary.Add throws on a repeated nameToPlay, so each name in bossNameList
				// must be unique.
				_bossNameDict.Add(bossName.nameToPlay, bossName.animatorToPlay);
			}

			_animCachingDict = new Dictionary<string, Animator>();
			_initialized = true;
		}

		
		public virtual void Play(string nameToPlay)
		{
			if (!_initialized) Initialization();
			
			currentNameToPlay = nameToPlay;
			_bossNameDict.TryGetValue(currentNameToPlay, out var animToPlay);
			// Unity's bool conversion treats a missing or destroyed Animator as false, so an
			// unknown name goes to the warning branch and leaves whatever is shown untouched.
			if (animToPlay)
			{
				ClearAnimatorObjs();
				
				var obj = CreateNameAnimationObject(currentNameToPlay, animToPlay);
				PlayAnimationObject(obj);
			}
			else
			{
				D.Warn($"No animation for {currentNameToPlay} check binding");
			}
		}

		protected virtual void ClearAnimatorObjs()
		{
			foreach (var animator in _animCachingDict.Values)
			{
				animator.gameObject.SetActive(false);
			}
		}

		protected virtual Animator CreateNameAnimationObject(string nameToPlay, Animator anim)
		{
			Animator animator = null;
			_animCachingDict.TryGetValue(nameToPlay, out animator);
			if (animator)
			{
				animator.gameObject.SetActive(true);
				return animator;	
			}
			
			// New instances are parented to attachment, reset to unit scale and zero local offset,
			// and named after the played name.
			animator = Instantiate(anim, attachment);
			animator.transform.name = currentNameToPlay;
			animator.transform.localScale = Vector3.one;
			animator.transform.localPosition = Vector3.zero;

			CachingAnimRect(nameToPlay, animator);
			return animator;
		}

		protected virtual void CachingAnimRect(string nameToPlay, Animator anim)
		{
			_animCachingDict.Set(nameToPlay, anim);
		}

		protected virtual void PlayAnimationObject(Animator anim)
		{
			// Layer -1 with normalized time 0 restarts Idle from its beginning, even if the
			// instance was already showing it.
			anim.Play("Idle", -1, 0f);
		}
	}
}
