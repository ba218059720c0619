using System.Collections.Generic;
using System.IO;
using MoreMountains.TopDownEngine;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Talnenix.Ui
{
    /// <summary>ui.md 2A: pages, popups, the confirm dialog, tabs, focus, input triggers, enablers and labels.</summary>
    public class FrameworkTests : UiTest
    {
        string SaveFile => Path.Combine(DataPath, "TALNENIXDatabase", "localstorage.bin");

        [Fact]
        public void ShowingAPageClosesTheOthersAndPopupsAndPausesUntilTheLastCloses()
        {
            Events();
            Popups(ConfirmPrefab());
            var pages = Pages(Prefab<BattleModeSelectPage>(), Prefab<ContractPage>());
            LoadedSave(Library());
            var confirm = PopupManager.OpenCommonConfirmPopup("Quit?");

            var first = pages.ShowPage(PageType.BattleModeSelectPage);
            Assert.Same(pages.transform, first.transform.parent);
            Assert.True(first.IsOpen && first.gameObject.activeSelf);
            Assert.False(confirm.IsOpen);
            Assert.True(GameManager.Instance.Paused);

            Assert.Same(first, pages.ShowPage(PageType.BattleModeSelectPage));
            first.Close();
            Assert.False(GameManager.Instance.Paused);
            Engine.RunSeconds(2);
            Assert.True(File.Exists(SaveFile));
        }
    
        [Fact]
        public void QueuedPopupsOpenOneByOneOnCloseWithTheNewSkillPopupFirst()
        {
            var opened = new List<PopupType>();
            PopupOpenEvent.Delegate record = p => opened.Add(p.Type);
            PopupOpenEvent.Register(record);
            Popups(PopupPrefab<BasePopup>(PopupType.RewardPopup), PopupPrefab<BasePopup>(PopupType.NewSkillPopup),
                PopupPrefab<BasePopup>(PopupType.LevelUpNoticePopup), PopupPrefab<BasePopup>(PopupType.NpcInfoPopup, overlay: true));

            PopupManager.QueuingPopup(PopupType.RewardPopup);
            PopupManager.QueuingPopup(PopupType.LevelUpNoticePopup);
            PopupManager.QueuingPopup(PopupType.NewSkillPopup, p => p.name = "Set up");
            PopupManager.QueuingPopup(PopupType.NpcInfoPopup);
            Assert.True(GameManager.Instance.Paused);
            Assert.Equal(PopupType.NpcInfoPopup, PopupManager.TopPopup.Type);

            PopupManager.ClosePopup(PopupType.NpcInfoPopup);
            PopupManager.ClosePopup(PopupType.RewardPopup);
            Assert.Equal("Set up", PopupManager.GetPopup(PopupType.NewSkillPopup).name);
            PopupManager.ClosePopup(PopupType.NewSkillPopup);
            PopupManager.ClosePopup(PopupType.LevelUpNoticePopup);

            PopupOpenEvent.Unregister(record);
            Assert.Equal(new[] { PopupType.RewardPopup, PopupType.NpcInfoPopup, PopupType.NewSkillPopup, PopupType.LevelUpNoticePopup }, opened);
            Assert.False(GameManager.Instance.Paused);
            Assert.True(PopupManager.GetPopup(PopupType.LevelUpNoticePopup).transform.GetSiblingIndex() > 0);

            TutorialManager.Instance.isTutorialRunning = true;
            PopupManager.QueuingPopup(PopupType.RewardPopup);
            Assert.False(PopupManager.IsAnyOpen());
        }

        [Fact]
        public void TheConfirmDialogShowsItsTextsAndRunsTheChosenCallbackOnce()
        {
            var events = Events();
            Popups(ConfirmPrefab());
            int yes = 0, no = 0;

            var popup = (CommonConfirmPopup)PopupManager.OpenCommonConfirmPopup("Reset?", "All progress", "Yes", "No", () => yes++, () => no++);
            Assert.Equal(("Reset?", "All progress", "Yes", "No"), (popup.TitleText.text, popup.DescText.text,
                popup.ConfirmButton.GetComponentInChildren<UnityEngine.UI.Text>().text, popup.CancelButton.GetComponentInChildren<UnityEngine.UI.Text>().text));
            Assert.Same(popup.ConfirmButton.gameObject, events.currentSelectedGameObject);
            popup.ConfirmButton.onClick.Invoke();
            popup.ConfirmButton.onClick.Invoke();
            Assert.Equal((1, 0), (yes, no));
            Assert.False(popup.IsOpen);

            // A callback may open the next notice; the notice's OK button closes it.
            PopupManager.OpenCommonConfirmPopup("Buy?", onConfirm: () => PopupManager.OpenCommonConfirmPopup("Bought"), isSelectConfirm: false);
            Assert.Same(popup.CancelButton.gameObject, events.currentSelectedGameObject);
            popup.ConfirmButton.onClick.Invoke();
            Assert.True(popup.IsOpen);
            Assert.Equal("Bought", popup.TitleText.text);
            popup.ConfirmButton.onClick.Invoke();
            Assert.False(popup.IsOpen);

            // Closing without a choice counts as cancel.
            PopupManager.OpenCommonConfirmPopup("Quit?", onConfirm: () => yes++, onCancel: () => no++, isOnlyConfirm: true);
            Assert.False(popup.CancelButton.gameObject.activeSelf);
            PopupManager.CloseAllPopup();
            Assert.Equal((1, 1), (yes, no));
        }
    }
}
