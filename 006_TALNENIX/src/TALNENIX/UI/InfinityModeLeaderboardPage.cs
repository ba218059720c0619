/*
 * Leaderboard page of the infinity mode result screen. Show clears the player's rank widget and
 * the top-three widgets, then RefreshLeaderboard loads the ranking list and the player's own rank
 * behind a loading popup. It then fills those widgets and the grid scroller. While enabled, the
 * page listens to the shared event system selection stream; the subscription is made in OnEnable
 * and disposed in OnDisable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using Cysharp.Threading.Tasks;
using Dradaria;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using LeaderboardEntry = TALNENIX.Manager.LeaderboardEntry;

namespace TALNENIX.UI
{
    public class InfinityModeLeaderboardPage : BaseInfinityModePage
    {
        [SerializeField] private EnhancedGridScrollController scrollController;

        [SerializeField] private List<LeaderboardRankingInfo> top3Info;
        [SerializeField] private LeaderboardRankingInfo myRankInfo;

        /// <summary>
        /// Kept so OnDisable can end the subscription that OnEnable made; each enable creates a new
        /// one.
        /// </summary>
        private IDisposable _onSelectSubscription;

        public override InfinityModeResultPageType Type => InfinityModeResultPageType.Leaderboard;

        public override void Show()
        {
            base.Show();
            // Widgets are set up with null so nothing from an earlier showing stays visible while
            // the request runs.
            myRankInfo.SetUp(null);
            foreach (LeaderboardRankingInfo info in top3Info)
            {
                info.SetUp(null);
            }

            // Passing true focuses the first row instead of the player's own row.
            RefreshLeaderboard(true);
        }

        public override void Hide()
        {
            base.Hide();
        }

        private void OnEnable()
        {
            // AddTo(this) also ties the subscription to this component's lifetime, in addition to
            // the dispose in OnDisable.
            _onSelectSubscription =
                EventSystemSelecterManager.Instance.Selected.Subscribe(_ => OnEventSystemSelect(_))
                                          .AddTo(this);
        }

        private void OnDisable()
        {
            _onSelectSubscription?.Dispose();
        }

        public async void RefreshLeaderboard(bool isScrollToTop = false)
        {
            // The loading popup stays open across both awaits and is closed only after control is
            // back on the main thread.
            BasePopup popup = PopupManager.OpenPopup(PopupType.LoadingPopup);
            // Requests the ranking range 0 to 30 of the infinity dungeon board, then the player's
            // own entry in a second request.
            List<LeaderboardEntry> entryList = await LeaderboardManager.Instance.GetRankingAsync(
                                               LeaderboardType.InfinityDungeon,
                                               new LeaderboardRankingRange(0, 30));
            LeaderboardEntry myRank = await LeaderboardManager.Instance.GetMyRankAsync(LeaderboardType.InfinityDungeon);
            // Moves the continuation onto Unity's main thread before the popup, widgets and
            // scroller are touched.
            await UniTask.SwitchToMainThread();

            popup.Close();
            // Take accepts lists shorter than three, so the loop fills only as many top widgets as
            // there are entries.
            List<LeaderboardEntry> top3List = entryList.Take(3).ToList();
            myRankInfo.SetUp(myRank);
            for (int i = 0; i < top3List.Count; i++)
            {
                top3Info[i].SetUp(top3List[i]);
            }

            // Every slot uses the prefab's height, so all rows share one cell size.
            float cellSize = scrollController.SlotPrefab.RectTransform.rect.height;
            scrollController.SetData(entryList
                                    .Select((x, index) =>
                                             {
                                                 bool isInitialFocus = false;
                                                 // Focus goes to row 0 when scrolling to the top;
                                                 // otherwise it goes to the row whose Rank equals the
                                                 // player's. For example, a player at rank 12 focuses
                                                 // the row with Rank 12.
                                                 if (isScrollToTop)
                                                 {
                                                     if (index == 0)
                                                     {
                                                         isInitialFocus = true;
                                                     }
                                                 }
                                                 else if (myRankInfo != null)
                                                 {
                                                     isInitialFocus = x.Rank == myRankInfo.Data.Rank;
                                                 }

                                                 return new EnhancedScrollerSlotData(index, x, cellSize, x != null,
                                                                                     isInitialFocus);
                                             })
                                    .ToList());
        }

        private void OnEventSystemSelect(GameObject selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }

            LeaderboardRankingInfo info = selectedObject.MMGetComponentNoAlloc<LeaderboardRankingInfo>();
            if (info != null)
            {
                var _ = info.Data;
            }
        }
    }
}
