/*
 * Plays a Timeline cutscene on the director when a SkeletonAnimationPlayEvent arrives. While the
 * component is enabled, it listens for the event and ignores any event whose channel differs from
 * its own. For the rest, it looks up the TimelineAsset registered under the event's name; that
 * lookup table is built in Awake from bossTimelineSetList.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Cutscene
{
	public class CutsceneAnimationHandler : MonoBehaviour
	{
		public PlayableDirector director;
		
		public int channel;
		public TimelineSet[] bossTimelineSetList;

		protected Dictionary<string, TimelineAsset> _bossTimelineDict;
		
		// Methods

		protected virtual void PlayCutscene(string nameToPlay)
		{
			if (_bossTimelineDict == null) Initialization();
			
			// 動画
			if (director)
			{
				director.Stop();
				// The indexer throws KeyNotFoundException for a name missing from
				// bossTimelineSetList; stopping first ends any running timeline before the asset
				// is swapped.
				director.playableAsset = _bossTimelineDict[nameToPlay];
				director.Play();
			}
		}
		
		// 초기화
		protected virtual void Awake()
		{
			Initialization();
		}

		// 초기화
		protected virtual void Initialization()
		{
			_bossTimelineDict = new Dictionary<string, TimelineAsset>();
			foreach (var bossTimelineSet in bossTimelineSetList)
			{
				// Add throws on a duplicate nameToPlay.
				_bossTimelineDict.Add(bossTimelineSet.nameToPlay, bossTimelineSet.timelineAsset);
			}
		}
		
		//イベント PlayName
		protected virtual void OnPlayEvent(string stateNameToPlay, int channel)
		{
			if (channel != this.channel) return;
			
			PlayCutscene(stateNameToPlay);
		}

		// Unity BulitIn
		
		// イベントタイプをRegister
		protected virtual void OnEnable()
		{
			SkeletonAnimationPlayEvent.Register(OnPlayEvent);
		}

		// 終了時にイベントタイプをUnregister
		protected void OnDisable()
		{
			SkeletonAnimationPlayEvent.Unregister(OnPlayEvent);
		}
	}
}
