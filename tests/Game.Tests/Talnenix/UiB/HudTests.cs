using System.Linq;
using R3;
using TALNENIX;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria;
using Welnoria.Localization;
using Xunit;

namespace Game.Tests.Talnenix.UiB
{
    /// <summary>ui.md 2H: the in-dungeon HUD, driven by the dungeon's events and values.</summary>
    public class HudTests : UiBTest
    {
        /// <summary>The dungeon scene's manager, playing the stage the scene was loaded with.</summary>
        static DungeonManager Dungeon(string stageId = "1-3", int waves = 4)
        {
            var stage = ScriptableObject.CreateInstance<StageSetting>();
            for (int i = 0; i < waves; i++) stage.waves.Add(new DungeonWave());
            SceneNavigator.Instance.param = new SceneLoadParams("Chapter 1", stageId, stage);
            var dungeon = Scene<DungeonManager>();
            Engine.Step();
            return dungeon;
        }

        static T Hud<T>(System.Action<T, Text> setText) where T : Component => Scene<T>(h => setText(h, Child<Text>(h)));

        [Fact]
        public void TheCountersFollowTheDungeonsTimeWavesKillsEnemiesAndStage()
        {
            Save(new DataObject[0], dungeonAssets: new DataObject[0]);
            var dungeon = Dungeon();
            var timer = Hud<WduInGameDungeonTimerHUD>((h, t) => h.timerText = t);
            var lapse = Hud<DungeonTimeLapseCounterView>((h, t) => h.timeLapseText = t);
            var wave = Hud<WduInGameDungeonWaveHUD>((h, t) => h.waveText = t);
            var bar = Scene<StageProgressbar>(h => h.BarImage = Child<Image>(h));
            var kills = Hud<WduKillCount>((h, t) => h.countText = t);
            var remain = Hud<RemainEnemyCounterHUD>((h, t) => h.CounterText = t);
            var stage = Hud<MinimapStage>((h, t) => h.StageText = t);
            Engine.Step();
            Assert.Equal(("00:00", "Stage 1-3"), (timer.timerText.text, stage.StageText.text));

            dungeon.OnDungeonStart.OnNext(Unit.Default);
            dungeon.OnDungeonWaveStart.OnNext(Unit.Default);
            dungeon.OnDungeonWaveStart.OnNext(Unit.Default);
            dungeon.DungeonTimeLapse.Value = 3725;
            DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemyKilled, EventOriginType.NormalEnemy);
            DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemyKilled, EventOriginType.Dungeon);
            EnemyManager.Instance.NumOfEnemies.Value = 7;
            var killView = Hud<DungeonKillCounterView>((h, t) => h.killCounterText = t);
            Engine.Step();

            Assert.Equal(("01:02:05", "01:02:05"), (timer.timerText.text, lapse.timeLapseText.text));
            Assert.Equal(("<color=yellow>Wave</color> 2/4", 0.5f), (wave.waveText.text, bar.BarImage.fillAmount));
            Assert.Equal(("1", "1", "7/0"), (kills.countText.text, killView.killCounterText.text, remain.CounterText.text));

            dungeon.OnDungeonClear.OnNext(Unit.Default);
            dungeon.DungeonTimeLapse.Value = 4000;
            Assert.Equal("01:02:05", timer.timerText.text);
            Assert.Equal("01:06:40", lapse.timeLapseText.text);
        }
    
        [Fact]
        public void MinimapMarkersFollowTheirTargetsAroundTheHeroAndStopAtTheRim()
        {
            var hero = Hero();
            var canvas = new GameObject("Canvas").AddComponent<Canvas>();
            var marker = Engine.NewPrefab("Marker", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            marker.rectTransform.sizeDelta = new Vector2(20, 20);
            var minimap = Scene<MinimapController>(m =>
            {
                m.transform.SetParent(canvas.transform);
                m.MinimapRectTransform = m.gameObject.AddComponent<RectTransform>();
                m.MinimapRectTransform.sizeDelta = new Vector2(200, 200);
                (m.MarkerPrefab, m.MarkerAttachment, m.SearchRadius, m.MinimapMaginification) = (marker, m.transform, 50, 2);
            });
            Engine.Step();
            hero.transform.position = new Vector3(10, 10, 0);
            var chest = new GameObject("Chest").AddComponent<TALNENIX.World.MinimapMarker>();
            chest.transform.position = new Vector3(14, 12, 0);
            var boss = new GameObject("Boss").AddComponent<TALNENIX.World.MinimapMarker>();
            boss.transform.position = new Vector3(10, 310, 0);

            Engine.RunSeconds(0.4f);
            Image Shown(string name) => minimap.GetComponentsInChildren<Image>().SingleOrDefault(i => i.name == name + "_marker");
            Assert.Equal(new Vector2(2, 1), Shown("Chest").rectTransform.anchoredPosition);
            Assert.Equal(new Vector2(0, 90), Shown("Boss").rectTransform.anchoredPosition);

            chest.gameObject.SetActive(false);
            Engine.Step();
            Assert.Null(Shown("Chest"));
        }

        [Fact]
        public void TheBossBarShowsTracksAndHidesTheBossesHealth()
        {
            Save(new DataObject[0], dungeonAssets: new DataObject[0]);
            var boss = Scene<TALNENIX.World.BossActor>(b =>
            {
                b.gameObject.AddComponent<TALNENIX.World.BossHealth>();
                b.bossData = ScriptableObject.CreateInstance<BossData>();
            });
            var spawned = boss.GetComponent<TALNENIX.World.BaseEnemyPresenter>();
            spawned.MaxHealth.Value = spawned.Health.Value = 200;
            var bar = Scene<BossHealthBarHandler>(h => h.healthBar = h.gameObject.AddComponent<MoreMountains.Tools.MMHealthBar>()).healthBar;
            var feedbacks = Scene<MoreMountains.Feedbacks.MMF_Player>(p =>
            {
                p.FeedbacksList.Add(new Feedbacks.Fireball.Boss.FeedbackShowBossHealthBar { targetBoss = boss });
                p.FeedbacksList.Add(new Feedbacks.Fireball.Boss.FeedbackHideBossHealthbBar { targetBoss = boss, Active = false });
            });
            Engine.Step();
            Assert.False(bar.AlwaysVisible);

            feedbacks.PlayFeedbacks();
            boss.CharacterHealth.Damage(50, null, 0, 0, Vector3.zero);
            Assert.True(bar.AlwaysVisible);
            Assert.Equal((150f, 200f), (bar.CurrentHealth, bar.MaxHealth));

            (feedbacks.FeedbacksList[0].Active, feedbacks.FeedbacksList[1].Active) = (false, true);
            feedbacks.PlayFeedbacks();
            Assert.False(bar.AlwaysVisible);
        }

        [Fact]
        public void AWaveAnnouncementShowsTheBossBannerAndFadesOut()
        {
            var (normal, bossText) = (Asset<UILocalization>("Most wave"), Asset<UILocalization>("Boss"));
            Save(new DataObject[] { normal, bossText });
            var bossMark = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            var box = Scene<WaveAnnounceBox>(b =>
            {
                b.CanvasGroup = b.gameObject.AddComponent<CanvasGroup>();
                b.MobImage = Child<Image>(b);
                b.WaveText = Child<Text>(b);
                (b.NormalEventText, b.BossEventText, b.BossMark) = (normal, bossText, bossMark);
                (b.FadeInDuration, b.DurationTime, b.FadeOutDuration) = (0.5f, 1f, 0.5f);
            });

            DungeonWaveAnnounceEvent.Trigger(DungeonAnnounceType.Boss);
            Assert.Equal((bossText.initialGuid, bossMark), (box.WaveText.text, box.MobImage.sprite));
            Engine.RunSeconds(1);
            Assert.Equal(1f, box.CanvasGroup.alpha);
            Engine.RunSeconds(1.2f);
            Assert.Equal(0f, box.CanvasGroup.alpha);
        }

        [Fact]
        public void PickupsShowTheItemPromptAndTheDiamondsPickedWithinASecondAsOneToast()
        {
            var diamonds = Currency("Diamond", 0);
            var ring = Asset<ArtifactData>("Ring", a => { a.icon = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero); a.rarity = RarityType.Rare; });
            Save(new DataObject[] { diamonds, ring }, new DataObject[] { diamonds });
            var rarities = Enumerable.Range(0, 4).Select(_ => Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero)).ToList();
            var prompt = Scene<DungeonItemPropmt>(p =>
            {
                Set(p, "itemIcon", Child<Image>(p, "Icon"));
                Set(p, "rarityBG", Child<Image>(p, "Rarity"));
                Set(p, "itemTypeText", Child<Text>(p));
                Set(p, "rarityBGList", rarities);
            });
            var toast = Scene<DiamondPropmt>(t => Set(t, "amountText", Child<TMPro.TextMeshProUGUI>(t)));
            var picker = Scene<MoreMountains.TopDownEngine.Character>(c =>
            {
                c.CharacterType = MoreMountains.TopDownEngine.Character.CharacterTypes.Player;
                c.CharacterHealth = c.gameObject.AddComponent<MoreMountains.TopDownEngine.Health>();
                c.CharacterHealth.CurrentHealth = 10;
            });
            T Drop<T>(System.Action<T> setup) where T : TALNENIX.World.PickableDrop => Scene(setup);

            Drop<TALNENIX.World.PickableArtifact>(d => Set(d, "_initData", ring)).Pick(picker);
            Assert.Equal((ring.icon, rarities[2], "Artifact"), (prompt.ItemIcon.sprite, prompt.RarityBG.sprite, prompt.GetComponentInChildren<Text>().text));
            Assert.Equal(ring.initialGuid, ((ArtifactData)prompt.Data).initialGuid);

            var pickup = Drop<TALNENIX.World.PickableResource>(d => d.itemToPick = diamonds);
            pickup.SetAmount(LootSizeType.Size_1, 3);
            pickup.Pick(picker);
            pickup.Pick(picker);
            Engine.RunSeconds(1.1f);
            Assert.EndsWith("+6", toast.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
            Assert.Equal(6, Live(diamonds).value);
        }
    }
}
