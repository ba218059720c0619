/*
 * Lets the player step through a background-music list, plays the selected clip on the
 * MMSoundManager music track and shows its name. The selection is read from local save data on
 * enable and written back each time the name is refreshed. Whether the first DLC of the current
 * collection is enabled decides the range: when it is not, the last DLCChapterBGMList clips are
 * left out of the cycle. Playback waits in a coroutine until the sound manager exists.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.Tools;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace TALNENIX.UI
{
    public class BGMControl : MonoBehaviour
    {
        [SerializeField] private TMP_Text text;

        [SerializeField] private List<AudioClip> BGMList;
        [SerializeField] private List<string> BGMName;
        
        /// <summary>
        /// Count of clips at the end of BGMList and BGMName that can be reached only when isOwned
        /// is true.
        /// </summary>
        [SerializeField] private int DLCChapterBGMList = 10;

        private AudioSource audioSource;

        private int BGMIdx;
        
        private bool isOwned;

        void OnEnable()
        {
            var collection = MMPersistentSingleton<DLCCheckManager>.Instance.CurrentCollection;
            var dlc = collection?.DLCList.FirstOrDefault();
            // A missing collection or an empty DLC list counts as not owned.
            isOwned = dlc is not null && dlc.uiOnOffVariable.IsEnable;
            var savedIdx = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get(LocalSaveKey.SELECTED_BGM, 0);
            BGMIdx = savedIdx;
            StartCoroutine(WaitForSoundManagerAndPlayBGM());

            SetBGMText();
        }

        private IEnumerator WaitForSoundManagerAndPlayBGM()
        {
            while (MMPersistentSingleton<MoreMountains.Tools.MMSoundManager>.Instance == null)
            {
                yield return null;
            }

            // After the manager appears, one more wait to the end of the frame runs before the
            // first clip plays.
            yield return new WaitForEndOfFrame();
            PlayBGM();
        }

        public void OnBGMChange(UnityEngine.InputSystem.InputAction.CallbackContext context)
        {
            if (BGMList is null || BGMList.Count == 0) return;
            // Axis readings below -0.131 step left; anything else, including zero, steps right.
            if (context.ReadValue<float>() < -0.131f)
            {
                OnBGMClickLeft();
            }
            else
            {
                OnBGMClickRight();
            }

            PlayBGM();
            SetBGMText();
        }

        public void OnBGMClickLeft()
        {
            BGMIdx--;
            if (BGMIdx < 0)
            {
                if (isOwned)
                {
                    BGMIdx = BGMList.Count - 1;
                    return;
                }
                // Not owned: wraps to the last non-DLC clip. With 15 clips and DLCChapterBGMList
                // 10, stepping left from 0 lands on 15 - 1 - 10 = 4.
                BGMIdx = BGMList.Count - 1 - DLCChapterBGMList;
            }
        }

        public void OnBGMClickRight()
        {
            BGMIdx++;
            if (isOwned)
            {
                if (BGMIdx > BGMList.Count - 1)
                {
                    BGMIdx = 0;
                    return;
                }
                return;
            }

            // Not owned: with 15 clips and DLCChapterBGMList 10, stepping right past 4 wraps back
            // to 0, so clips 5 to 14 are never reached.
            if (BGMIdx > BGMList.Count - 1 - DLCChapterBGMList)
            {
                BGMIdx = 0;          
            }
        }

        private void PlayBGM()
        {
            // Plays the clip looping at volume 1 under the fixed Constant.Dungeon.BGM_ID and keeps
            // the returned AudioSource.
            audioSource = MMPersistentSingleton<MoreMountains.Tools.MMSoundManager>.Instance.PlaySound(BGMList[BGMIdx], MMSoundManager.MMSoundManagerTracks.Music, transform.position,
                true, 1f, Constant.Dungeon.BGM_ID);
        }

        private void SetBGMText()
        {
            // Saving here persists every change made through OnBGMChange, as well as the index
            // loaded in OnEnable.
            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Set(LocalSaveKey.SELECTED_BGM, BGMIdx);
            text.text = BGMName[BGMIdx];
        }

        public AudioClip GetAudioClip()
        {
            return BGMList[BGMIdx];
        }
    }
}
