using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria;
using Welnoria.Techtree;
using Xunit;

namespace Game.Tests.Talnenix.UiB
{
    /// <summary>ui.md 2G: chapter lobby, mode select, stage result, chapter toast, story slot machine, rewards.</summary>
    public class StoryTests : UiBTest
    {
        static DungeonTree Chapter(int number, params (string id, bool unlocked)[] stages) => Asset<DungeonTree>("Chapter " + number, t =>
        {
            t.ChapterNumber = number;
            foreach (var (id, unlocked) in stages)
            {
                var node = new StageNode { stageID = id, stageSetting = ScriptableObject.CreateInstance<StageSetting>() };
                node.SetUnlocked(unlocked);
                t.stageNodes.Add(node);
            }
        });

        static RectTransform Rect(Component parent, string name, float height)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(100, height);
            return (RectTransform)go.transform;
        }

        static BattleLobbyPage LobbyPrefab(params DungeonTree[] chapters)
        {
            var page = Prefab<BattleLobbyPage>();
            Set(page, "canvasGroup", page.gameObject.AddComponent<CanvasGroup>());
            page.scrollRect = Rect(page, "Scroll", 300).gameObject.AddComponent<ScrollRect>();
            (page.scrollRect.vertical, page.scrollRect.viewport, page.scrollRect.content) = (true, Rect(page.scrollRect, "Viewport", 300), Rect(page.scrollRect, "Content", 1000));
            page.chapterSlots = chapters.Select(chapter =>
            {
                var slot = Rect(page.scrollRect.content, chapter.title, 100).gameObject.AddComponent<ChapterSelectSlot>();
                Set(slot, "chapter", chapter);
                Set(slot, "button", slot.gameObject.AddComponent<Button>());
                Set(slot, "lockObject", Child<Transform>(slot, "Lock").gameObject);
                return slot;
            }).ToList();
            return page;
        }

        [Fact]
        public void TheLobbyFocusesTheNearestOpenChapterAndItsSecondClickEntersItsFurthestStage()
        {
            var (one, two, three) = (Chapter(1, ("1-1", true), ("1-2", true)), Chapter(2, ("2-1", true), ("2-2", false)), Chapter(3, ("3-1", false)));
            var save = Save(new DataObject[] { one, two, three });
            save.LocalStorage.Set(LocalSaveKey.LAST_PLAYED_CHAPTER, 3);
            Popups();
            var pages = Pages(LobbyPrefab(one, two, three));

            Scene<EnterDungeon>().OnEnterStoryMode(true);
            Engine.Run(2);
            var lobby = (BattleLobbyPage)pages.GetPage(PageType.BattleLobbyPage);
            Assert.True(lobby.IsOpen);
            Assert.Equal(2, lobby.SelectedChapterSlot.ChapterNumber);
            Assert.Equal(new[] { false, false, true }, lobby.chapterSlots.Select(s => s.transform.Find("Lock").gameObject.activeSelf));

            lobby.OnChapterButtonClicked(lobby.chapterSlots[0]);
            Engine.Step();
            Assert.NotEqual(SceneNavigatorKey.DUNGEON, SceneManager.GetActiveScene().name);
            lobby.OnChapterButtonClicked(lobby.chapterSlots[1]);
            Engine.Step();

            Assert.Equal(SceneNavigatorKey.DUNGEON, SceneManager.GetActiveScene().name);
            Assert.Equal((two.initialGuid, "2-1"), (SceneNavigator.Instance.param.dungeonTreeId, SceneNavigator.Instance.param.stageId));
            Assert.Equal(2, save.LocalStorage.Get(LocalSaveKey.LAST_PLAYED_CHAPTER, 0));
        }

        [Fact]
        public void TheModeSelectPageShowsTheFurthestEnterableStoryStage()
        {
            Save(new DataObject[] { Chapter(1, ("1-1", true), ("1-2", true)), Chapter(2, ("2-1", true), ("2-2", true), ("2-3", false)), Chapter(3, ("3-1", false)) });
            Popups();
            var page = Prefab<BattleModeSelectPage>();
            Set(Child<StoryModeSelectButton>(page), "stageText", Child<Text>(page));

            var shown = Pages(page).ShowPage(PageType.BattleModeSelectPage);

            Assert.Equal("Stage 2-2", shown.GetComponentInChildren<Text>().text);
        }
    }
}
