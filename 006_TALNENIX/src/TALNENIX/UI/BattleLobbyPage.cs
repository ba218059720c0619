/*
 * Chapter-select lobby: a list of ChapterSelectSlot entries inside a ScrollRect. Each time the
 * lobby is enabled, it reads the last played chapter from local storage, refreshes every slot, and
 * hides the canvas. After the end of the frame, it reveals the canvas and scrolls to the best
 * enterable chapter. While the lobby is enabled, it listens to the EventSystem selection stream:
 * selecting a chapter slot records it and scrolls to it. Clicking the slot that is already
 * selected, or pressing Enter, calls Enter on that slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class BattleLobbyPage : BasePage
    {
        /// <summary>
        /// Start adds no shift beyond chapterButtonOffset. Center and End shift the target by half,
        /// or all, of the viewport size minus the item size.
        /// </summary>
        public enum ScrollAlignment
        {
            Start,
            Center,
            End
        }


        public static event Action OnBattleLobbyPageShown;
        /// <summary>
        /// Added to the item's anchored position before the alignment shift. The y part is added
        /// for vertical lists and the x part for horizontal lists.
        /// </summary>
        public Vector2 chapterButtonOffset = new Vector2(0, -175.5f);
        public ScrollRect scrollRect;
        public List<ChapterSelectSlot> chapterSlots;

        public ChapterSelectSlot SelectedChapterSlot;
        
        [SerializeField]
        private CanvasGroup canvasGroup;
        /// <summary>
        /// Only ever raised, never reset, so across repeated enables it keeps the highest enterable
        /// chapter seen so far. It is also the last fallback when the list has no slots.
        /// </summary>
        public int MaxReachedChapter = 0;
        private int _lastPlayedChapter;

        [SerializeField]
        private GameObject DLCTextObj;

        public GameObject EnterButtonIndicator;
        public GameObject ReturnButtonIndicator;

        private IDisposable _onSelectSubscription;
        public override PageType Type => PageType.BattleLobbyPage;

        private void OnEnable()
        {
            OnBattleLobbyPageShown?.Invoke();
            // Defaults to chapter 1 when no last-played value has been stored.
            _lastPlayedChapter = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get(LocalSaveKey.LAST_PLAYED_CHAPTER, 1);
            UpdateState();
            
            // A new subscription is made on each enable and disposed on disable. AddTo(this) also
            // ends it along with this component's lifetime.
            _onSelectSubscription = MMPersistentSingleton<EventSystemSelecterManager>.Instance.Selected.Subscribe(x => OnEventSystemSelect(x)).AddTo(this);
        }

        private void OnDisable()
        {
            OnBattleLobbyPageShown?.Invoke();
            _onSelectSubscription?.Dispose();
        }

        protected virtual void UpdateState()
        {
            foreach (var chapterSlot in chapterSlots)
            {
                var chapterNumber = chapterSlot.ChapterNumber;
                
                Dradaria.D.Log($"chapter Num: {chapterNumber} ");
                
                // Each slot refreshes itself before CanEnter is asked, so the maximum is built
                // from current state.
                chapterSlot.UpdateState();
                
                if (chapterSlot.CanEnter())
                {
                    if (MaxReachedChapter < chapterNumber)
                    {
                        MaxReachedChapter = chapterNumber;
                    }
                }
            }
            
            if (DLCTextObj)
            {
                // True only when the first DLC in the current collection has its UI flag enabled.
                // A missing collection or an empty list counts as no DLC, and the notice text is
                // then shown.
                bool hasDlc = MMPersistentSingleton<DLCCheckManager>.Instance.CurrentCollection?.DLCList.FirstOrDefault()?.uiOnOffVariable.IsEnable == true;
                DLCTextObj.SetActive(!hasDlc);
            }

            // The canvas stays invisible until the deferred scroll has run, so the list is not
            // seen at its old position.
            canvasGroup.alpha = 0;
            ScrollToChapterCoroutine();
        }
        
        private async void ScrollToChapterCoroutine()
        {
            // Waits until the end of the current frame, so the rect sizes and anchored positions
            // that ScrollToCurrentItem reads come from the laid-out frame.
            await UniTask.WaitForEndOfFrame(this);
            
            canvasGroup.alpha = 1;
            int chapter = GetValidChapterToScroll();
            ScrollToChapter(chapter, ScrollAlignment.Center);
        }

        protected virtual void ScrollToChapter(int chapterNumber, ScrollAlignment alignment = ScrollAlignment.Center)
        {
            Dradaria.D.Log($"ScrollToChapter: {chapterNumber}");
            if (chapterNumber > 0)
            {
                // If no slot has this number, the first slot is used. A chapter number of zero or
                // less scrolls nothing.
                var chapterButton = chapterSlots.FirstOrDefault(slot => slot.ChapterNumber == chapterNumber);

                if (chapterButton == null)
                {
                    chapterButton = chapterSlots[0];
                }

                if (chapterButton != null)
                {
                    Dradaria.D.Log("chapterButton: " + chapterButton.name + " selected");
                    // The button is selected before scrolling, so controller focus and the visible
                    // position land on the same slot.
                    chapterButton.Button.Select();
                    ScrollToCurrentItem(chapterButton.Button, alignment);
                }
            }
        }

        protected virtual void ScrollToCurrentItem(Selectable chapterButton, ScrollAlignment alignment = ScrollAlignment.Center)
        {
            if (chapterButton == null)
            {
                return;
            }

            // Check if the scroll is vertical or horizontal
            if (scrollRect.vertical)
            {
                // Vertical scroll logic
                float contentHeight = scrollRect.content.rect.height;
                float viewportHeight = scrollRect.viewport.rect.height;
                // The distance the content can travel. For example, content 2000 tall in an 800
                // viewport gives 1200.
                float maxScrollPosition = contentHeight - viewportHeight;

                RectTransform chapterRect = chapterButton.GetComponent<RectTransform>();
                float chapterPosition = chapterRect.anchoredPosition.y;

                // Apply vertical offset
                float adjustment = chapterButtonOffset.y;

                switch (alignment)
                {
                    case ScrollAlignment.Center:
                        // Centre example: offset.y −175.5, viewport 800, item height 100 gives an
                        // adjustment of −175.5 + 400 − 50 = 174.5.
                        adjustment += viewportHeight / 2f - chapterRect.rect.height / 2f;
                        break;
                    case ScrollAlignment.End:
                        adjustment += viewportHeight - chapterRect.rect.height;
                        break;
                }

                // Continuing the example: an item at y 500 gives 674.5, which is inside 0..1200
                // and so is kept.
                float normalizedScroll = Mathf.Clamp(chapterPosition + adjustment, 0, maxScrollPosition);

                var pivot = scrollRect.content.pivot.y;
                // Adjust scroll position based on pivot
                if (Mathf.Approximately(pivot, 1))
                {
                    // With a top pivot, 0 scroll means the top (normalized 1). So 674.5 / 1200 =
                    // 0.562 gives a normalized position of 0.438.
                    scrollRect.verticalNormalizedPosition = 1 - (normalizedScroll / maxScrollPosition);
                }
                else if (Mathf.Approximately(pivot, 0))
                {
                    scrollRect.verticalNormalizedPosition = normalizedScroll / maxScrollPosition;
                }
                else
                {
                    // Default case for other pivot values
                    scrollRect.verticalNormalizedPosition = 1 - (normalizedScroll / maxScrollPosition);
                }
            }
            else if (scrollRect.horizontal)
            {
                // Horizontal scroll logic
                float contentWidth = scrollRect.content.rect.width;
                float viewportWidth = scrollRect.viewport.rect.width;
                float maxScrollPosition = contentWidth - viewportWidth;

                RectTransform chapterRect = chapterButton.GetComponent<RectTransform>();
                float chapterPosition = chapterRect.anchoredPosition.x;

                // Apply horizontal offset (note: reversed the offset direction for horizontal scrolling)
                float adjustment = chapterButtonOffset.x;

                switch (alignment)
                {
                    case ScrollAlignment.Center:
                        // On this axis the alignment shift is subtracted. Example: viewport width
                        // 1000 and item width 200 with Center give −400. An item at x 1500 then
                        // targets 1100.
                        adjustment -= viewportWidth / 2f - chapterRect.rect.width / 2f;
                        break;
                    case ScrollAlignment.End:
                        adjustment -= viewportWidth - chapterRect.rect.width;
                        break;
                }

                float normalizedScroll = Mathf.Clamp(chapterPosition + adjustment, 0, maxScrollPosition);
                var pivot = scrollRect.content.pivot.x;
                // Adjust scroll position based on pivot
                if (Mathf.Approximately(pivot, 0))
                {
                    // Continuing: content width 3000 gives a maximum of 2000, so the normalized
                    // position is 1100 / 2000 = 0.55.
                    scrollRect.horizontalNormalizedPosition = normalizedScroll / maxScrollPosition;
                }
                else if (Mathf.Approximately(pivot, 1))
                {
                    scrollRect.horizontalNormalizedPosition = 1 - (normalizedScroll / maxScrollPosition);
                }
                else
                {
                    // Default case for other pivot values
                    scrollRect.horizontalNormalizedPosition = normalizedScroll / maxScrollPosition;
                }
            }
        }
        
        private void OnEventSystemSelect(GameObject selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }
            
            // A selection that is not a chapter slot leaves SelectedChapterSlot unchanged. The
            // view then scrolls back to the last chapter that was selected.
            var selectedChapter = selectedObject.GetComponent<ChapterSelectSlot>();
            if (selectedChapter != null)
            {
                SelectedChapterSlot = selectedChapter;
            }

            if (SelectedChapterSlot != null)
            {
                int chapterNumber = SelectedChapterSlot.ChapterNumber;
                ScrollToChapter(chapterNumber);
            }
        }

        private int GetValidChapterToScroll()
        {
            // Preference order: the last played chapter if it can be entered, then the enterable
            // chapter nearest to it, then the first slot.
            var lastPlayedChapterSlot = chapterSlots.FirstOrDefault(chapter => chapter.ChapterNumber == _lastPlayedChapter);
            
            if (lastPlayedChapterSlot != null && lastPlayedChapterSlot.CanEnter())
            {
                return _lastPlayedChapter;
            }
            
            var enterableSlots = chapterSlots.Where(slot => slot.CanEnter());
            if (enterableSlots.Any())
            {
                // Example: the last played chapter is 3 and is locked, and chapters 1, 2 and 5 are
                // enterable. Their distances are 2, 1 and 2, so 2 is chosen. OrderBy is stable, so
                // ties keep the order of chapterSlots.
                return enterableSlots.OrderBy(slot => Mathf.Abs(slot.ChapterNumber - _lastPlayedChapter)).First().ChapterNumber;
            }
            
            return chapterSlots.Count > 0 ? chapterSlots.First().ChapterNumber : MaxReachedChapter;
        }

        public void OnEnterButtonClicked()
        {
            if (SelectedChapterSlot != null)
            {
                OnChapterButtonClicked(SelectedChapterSlot);
            }
        }

        public void OnChapterButtonClicked(ChapterSelectSlot chapterSlot)
        {
            // Entry happens only for the slot that the EventSystem selection has already recorded.
            // A click on any other slot does nothing here.
            if (SelectedChapterSlot == chapterSlot)
            {
                chapterSlot.Enter();
            }
        }

        public void OnReturnButton()
        {
            Close();
        }
    }
}
