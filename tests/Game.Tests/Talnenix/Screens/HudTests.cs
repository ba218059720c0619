/*
 * The in-dungeon HUD widgets, the minimap, the boss health bar, wave banners, pickup prompts, the
 * damage meter and the timed enhance offer are each built as scene objects with child UI. The
 * tests then feed them the same things the game does: dungeon subjects and reactive values, static
 * event triggers, pickups, feedback players and popups. Readings are taken after Engine.Step or
 * after a stretch of game time, because several views refresh on later frames or animate over
 * time.
 */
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

namespace Game.Tests.Talnenix.Screens
{
    /// <summary>The in-dungeon HUD, driven by the dungeon's events and values.</summary>
    public class HudTests : ScreenTest
    {
        /// <summary>The dungeon scene's manager, playing the stage the scene was loaded with.</summary>
        static DungeonManager Dungeon(string stageId = "1-3", int waves = 4)
        {
            // The stage has only empty waves, and their count is the wave total the HUD shows.
            var stage = ScriptableObject.CreateInstance<StageSetting>();
            for (int i = 0; i < waves; i++) stage.waves.Add(new DungeonWave());
            // The navigator's load parameters stand for the scene being loaded with this chapter,
            // stage id and stage setting, which the dungeon manager reads.
            SceneNavigator.Instance.param = new SceneLoadParams("Chapter 1", stageId, stage);
            var dungeon = Scene<DungeonManager>();
            // One frame lets the manager start before the HUD subscribes.
            Engine.Step();
            return dungeon;
        }

        /// <summary>
        /// The child Text is passed to the setter before the component wakes, so the widget is
        /// wired when it first runs.
        /// </summary>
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
            // The timer starts at zero, and the stage label is "Stage " followed by the stage id.
            Assert.Equal(("00:00", "Stage 1-3"), (timer.timerText.text, stage.StageText.text));

            dungeon.OnDungeonStart.OnNext(Unit.Default);
            dungeon.OnDungeonWaveStart.OnNext(Unit.Default);
            // Two wave starts give wave 2 of 4, so the progress bar reads 2/4 = 0.5.
            dungeon.OnDungeonWaveStart.OnNext(Unit.Default);
            // 3725 s is 1 h 2 min 5 s, shown as "01:02:05".
            dungeon.DungeonTimeLapse.Value = 3725;
            DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemyKilled, EventOriginType.NormalEnemy);
            // Only the normal-enemy kill counts, so both kill counters read 1.
            DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemyKilled, EventOriginType.Dungeon);
            // The remaining-enemy counter shows this value before the slash.
            EnemyManager.Instance.NumOfEnemies.Value = 7;
            // This counter is created after the kills and still shows 1, so it takes the current
            // count when it appears.
            var killView = Hud<DungeonKillCounterView>((h, t) => h.killCounterText = t);
            Engine.Step();

            Assert.Equal(("01:02:05", "01:02:05"), (timer.timerText.text, lapse.timeLapseText.text));
            Assert.Equal(("<color=yellow>Wave</color> 2/4", 0.5f), (wave.waveText.text, bar.BarImage.fillAmount));
            Assert.Equal(("1", "1", "7/0"), (kills.countText.text, killView.killCounterText.text, remain.CounterText.text));

            dungeon.OnDungeonClear.OnNext(Unit.Default);
            // After the clear the timer stays frozen, while the time-lapse view follows the value:
            // 4000 s gives 01:06:40.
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
                // The minimap is 200×200 with markers 20×20, so a marker's centre can move at most
                // 100 − 10 = 90 from the middle.
                m.MinimapRectTransform.sizeDelta = new Vector2(200, 200);
                (m.MarkerPrefab, m.MarkerAttachment, m.SearchRadius, m.MinimapMaginification) = (marker, m.transform, 50, 2);
            });
            Engine.Step();
            hero.transform.position = new Vector3(10, 10, 0);
            var chest = new GameObject("Chest").AddComponent<TALNENIX.World.MinimapMarker>();
            chest.transform.position = new Vector3(14, 12, 0);
            var boss = new GameObject("Boss").AddComponent<TALNENIX.World.MinimapMarker>();
            // The chest is offset (4, 2) from the hero and the boss (0, 300).
            boss.transform.position = new Vector3(10, 310, 0);

            Engine.RunSeconds(0.4f);
            Image Shown(string name) => minimap.GetComponentsInChildren<Image>().SingleOrDefault(i => i.name == name + "_marker");
            // The offset is divided by the magnification: (4, 2) / 2 = (2, 1).
            Assert.Equal(new Vector2(2, 1), Shown("Chest").rectTransform.anchoredPosition);
            // The boss offset of 300 / 2 = 150 would lie outside the map, so it is clamped to the
            // 90 rim.
            Assert.Equal(new Vector2(0, 90), Shown("Boss").rectTransform.anchoredPosition);

            chest.gameObject.SetActive(false);
            Engine.Step();
            // A deactivated target's marker is removed.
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
            // The boss starts at full health, 200 of 200.
            spawned.MaxHealth.Value = spawned.Health.Value = 200;
            var bar = Scene<BossHealthBarHandler>(h => h.healthBar = h.gameObject.AddComponent<MoreMountains.Tools.MMHealthBar>()).healthBar;
            var feedbacks = Scene<MoreMountains.Feedbacks.MMF_Player>(p =>
            {
                p.FeedbacksList.Add(new Feedbacks.Fireball.Boss.FeedbackShowBossHealthBar { targetBoss = boss });
                // The hide feedback starts inactive, so the first play only shows the bar.
                p.FeedbacksList.Add(new Feedbacks.Fireball.Boss.FeedbackHideBossHealthbBar { targetBoss = boss, Active = false });
            });
            Engine.Step();
            Assert.False(bar.AlwaysVisible);

            feedbacks.PlayFeedbacks();
            boss.CharacterHealth.Damage(50, null, 0, 0, Vector3.zero);
            Assert.True(bar.AlwaysVisible);
            // A 50-point hit leaves 150 of 200, mirrored on the bar.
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
            // A boss announcement uses the boss text, which reads as its initialGuid, and the boss
            // mark sprite.
            Assert.Equal((bossText.initialGuid, bossMark), (box.WaveText.text, box.MobImage.sprite));
            Engine.RunSeconds(1);
            // After 1 s the 0.5 s fade-in is complete and the box is inside the 1 s hold.
            Assert.Equal(1f, box.CanvasGroup.alpha);
            Engine.RunSeconds(1.2f);
            // At 2.2 s the 0.5 + 1 + 0.5 = 2 s sequence has ended, and the box has faded to zero.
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
                // The picker is a living player character, which is what picks the drops up.
                c.CharacterHealth.CurrentHealth = 10;
            });
            T Drop<T>(System.Action<T> setup) where T : TALNENIX.World.PickableDrop => Scene(setup);

            Drop<TALNENIX.World.PickableArtifact>(d => Set(d, "_initData", ring)).Pick(picker);
            // The artifact's icon, the third rarity sprite for Rare and the type word "Artifact"
            // are shown.
            Assert.Equal((ring.icon, rarities[2], "Artifact"), (prompt.ItemIcon.sprite, prompt.RarityBG.sprite, prompt.GetComponentInChildren<Text>().text));
            Assert.Equal(ring.initialGuid, ((ArtifactData)prompt.Data).initialGuid);

            var pickup = Drop<TALNENIX.World.PickableResource>(d => d.itemToPick = diamonds);
            // Each pick of this drop is worth 3 diamonds.
            pickup.SetAmount(LootSizeType.Size_1, 3);
            pickup.Pick(picker);
            pickup.Pick(picker);
            Engine.RunSeconds(1.1f);
            // Both picks fall within one second, so the toast shows their sum, 3 + 3 = +6, as a
            // single entry.
            Assert.EndsWith("+6", toast.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
            // The live diamond resource has risen by the same 6.
            Assert.Equal(6, Live(diamonds).value);
        }
    
        /// <summary>The damage meter's bar prefab component; no class of the repository implements IDamageBarUI.</summary>
        public class DamageBar : MonoBehaviour, IDamageBarUI
        {
            /// <summary>
            /// This holds the arguments of the last UpdateBar call, so the test can read what each
            /// bar was told to display.
            /// </summary>
            public (HeroSkillType type, int level, double total, int rank, float share) Shown;
            public GameObject GameObject => gameObject;
            public void SetUp(DamageLogWrapper wrapper) { }
            public void UpdateBar(DamageLogWrapper wrapper, int index, float percentage) =>
                Shown = (wrapper.SkillType, wrapper.SkillLevel, wrapper.Values.TotalDamage, index, percentage);
        }

        [Fact]
        public void TheDamageMeterRanksSkillTypesByTheirShareOfTheDamageDealt()
        {
            var hero = Hero();
            Scene<DamageLogManager>();
            void Hit(HeroSkillType type, int level, double damage)
            {
                HeroSkillLootManager.Instance.EquipSkill(hero, Skill(type, level));
                // Each hit is reported for the equipped skill of that type, with its damage.
                DamageMeterEvent.Trigger(hero.skillHandler.equippedSkills.Single(s => s.skillSo.type == type), damage, null);
            }
            Hit(HeroSkillType.Archer, 1, 100);
            // Both Archer hits add to one entry: 100 + 300 = 400, shown at the newer level 2.
            Hit(HeroSkillType.Archer, 2, 300);
            Hit(HeroSkillType.Cleric, 1, 100);
            Engine.Step();
            // The meter is created after the hits, so it builds its bars from the logged totals
            // when it wakes.
            var meter = Scene<DamageMeterUI>(m => { m.barPrefab = Prefab<DamageBar>().gameObject; m.content = m.gameObject; });

            var bars = meter.GetComponentsInChildren<DamageBar>().Select(b => b.Shown).ToList();
            // Out of 500 total, Archer's 400 is rank 0 with a 0.8 share and Cleric's 100 is rank 1
            // with 0.2.
            Assert.Equal(new[] { (HeroSkillType.Archer, 2, 400d, 0, 0.8f), (HeroSkillType.Cleric, 1, 100d, 1, 0.2f) }, bars);
            meter.gameObject.SetActive(false);
            Engine.Step();
            // Deactivating the meter removes its bars, inactive ones included.
            Assert.Empty(meter.GetComponentsInChildren<DamageBar>(true));
        }

        [Fact]
        public void TheTimedEnhanceOfferCountsDownAndItsChosenCandidateRaisesTheHerosStat()
        {
            var hero = Hero();
            var (title, desc) = (Asset<UILocalization>("Enhance"), Asset<UILocalization>("Watch"));
            Library(title, desc);
            var attack = ScriptableObject.CreateInstance<InstanceEnhanceData>();
            (attack.Id, attack.Type, attack.TargetStatId, attack.Operation, attack.Value) = ("Attack+", InstanceEnhanceType.StatUpgrade, Constant.HeroStat.ATTACK_POWER_DEF_ID, OperatorType.Add, 5);
            var table = ScriptableObject.CreateInstance<InstanceEnhanceLootTable>();
            // The table has a single loot entry of weight 1, so the offered candidate is always
            // the attack boost.
            table.Loots.Add(new InstanceEnhanceLoot { Loot = attack, Weight = 1 });
            var choice = Prefab<InstanceEnhanceController>("Choice");
            choice.View = choice.gameObject.AddComponent<InstanceEnhanceView>();
            choice.View.valueText = Child<TMPro.TextMeshProUGUI>(choice);
            var offer = PopupPrefab<InstanceEnhancePopup>(PopupType.InstanceEnhancePopup);
            offer.Controller = Child<InstanceEnhanceListController>(offer);
            offer.Controller.View = offer.Controller.GetComponent<InstanceEnhanceListView>();
            (offer.Controller.View.Container, offer.Controller.View.Prefab) = (offer.Controller.transform, choice);
            Popups(ConfirmPrefab(PopupType.WatchingAdsPopup), offer);
            var manager = Scene<InstanceEnhanceManager>(m =>
            {
                m.Setting = ScriptableObject.CreateInstance<InstanceEnhanceSetting>();
                // The offer lasts 10 seconds.
                m.Setting.TimeLimit = 10;
                m.EnhanceLootTable = table;
            });
            var button = Scene<InstanceEnhanceButton>(b =>
            {
                b.EnhanceButton = Child<Button>(b);
                b.RemainCounter = Child<Text>(b);
                b.CounterColors = new Gradient();
                (b.instanceEnhanceTitle, b.instanceEnhanceDesc) = (title, desc);
            });
            var buffs = Scene<InstanceEnhanceBuffView>(v => (v.Container, v.Prefab) = (v.transform, choice));
            float Attack() => hero.runtimeStats.Records[Constant.HeroStat.ATTACK_POWER_DEF_ID].GetValue();

            manager.ShowInstanceEnhanceIcon();
            Engine.RunSeconds(4);
            Assert.True(button.EnhanceButton.interactable);
            // After 4 of the 10 seconds, the counter shows the 6 that remain.
            Assert.Equal("6", button.RemainCounter.text);
            button.OnClickEnhanceButton();
            // Opening the offer pauses the game and asks for the watch-ads confirmation first.
            Assert.True(MoreMountains.TopDownEngine.GameManager.Instance.Paused);
            ((CommonConfirmPopup)PopupManager.GetPopup(PopupType.WatchingAdsPopup)).ConfirmButton.onClick.Invoke();

            var popup = (InstanceEnhancePopup)PopupManager.GetPopup(PopupType.InstanceEnhancePopup);
            Assert.True(popup.IsOpen);
            var candidate = popup.GetComponentInChildren<InstanceEnhanceController>();
            // A value of 5 is displayed as "500%".
            Assert.Equal((attack, "500%"), (candidate.EnhanceData, candidate.View.valueText.text));
            candidate.OnClick();
            Assert.False(popup.IsOpen);
            // The boost adds 5 to the attack stat, which goes from 1 to 6.
            Assert.Equal(6, Attack());
            // The chosen enhance is also listed in the buff view.
            Assert.Equal(attack, buffs.GetComponentInChildren<InstanceEnhanceController>().EnhanceData);
            Engine.RunSeconds(7);
            // By 11 seconds the 10-second limit has passed and the button is disabled.
            Assert.False(button.EnhanceButton.interactable);
        }
    }
}
