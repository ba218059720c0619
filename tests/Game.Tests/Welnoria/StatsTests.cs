/*
 * Exercises the stats layer: event channels, modifiers on values, XP progression, achievements,
 * the components that call these from a button, and saving runtime state. Every test defines
 * initial assets through WelnoriaTest and runs the first frame so the library creates runtime
 * clones. It then calls either the asset or its clone and checks the clone. The last test drops
 * those clones and builds new ones to show that serialized data carries values, modifiers and
 * attributed fields across.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Welnoria;
using Welnoria.Attributes;
using Welnoria.Events;
using Welnoria.Stats;
using Xunit;
using Components = Welnoria.Stats.Components;

namespace Game.Tests.Welnoria
{
    public class StatsTests : WelnoriaTest
    {
        [Fact]
        public void RaisingAChannelCallsPlainThenTypedListenersOnceEach()
        {
            var channel = Asset<StatsEvents>();
            var stat = Asset<StatsValue>("Attack");
            var calls = new List<string>();
            Action plain = () => calls.Add("plain");
            Action<StatsEventData> once = null;
            once = d => { calls.Add("once"); channel.UnregisterListener(once); };
            channel.RegisterListener(plain);
            // Registering the same plain listener twice still gives one call per raise, as the
            // expected list shows.
            channel.RegisterListener(plain);
            channel.RegisterListener(once);
            // Typed listeners run newest first: this one was registered after once but is heard
            // before it. Once can also remove itself during a raise without skipping the other
            // listeners.
            channel.RegisterListener(d => calls.Add(d.newValue.title));

            channel.Raise(new StatsEventData(stat));
            channel.Raise(new StatsEventData(stat));

            // The first raise gives plain, Attack, once. The second lacks once because it
            // unregistered itself.
            Assert.Equal(new[] { "plain", "Attack", "once", "plain", "Attack" }, calls);
        }

        [Fact]
        public void ModifiersAreAddedToAndRemovedFromTheRuntimeStat()
        {
            var changed = Asset<StatsEvents>();
            var attack = Asset<StatsValue>("Attack", s => { s.baseValue = 10; s.OnValueModified = changed; });
            var buff = Asset<StatsModifier>("Buff", m => { m.value = 5; m.type = BasicModifierType.Flat; });
            int heard = 0;
            changed.RegisterListener(d => heard++);
            StartGame();
            var runtime = (StatsValue)attack.runtimeClone;

            attack.AddModifier(buff);
            // Adding the same modifier again keeps a single entry, and calls on the initial asset
            // reach the runtime clone.
            attack.AddModifier(buff);
            Assert.Equal(new[] { buff }, runtime.GetAllModifiers());
            attack.RemoveModifier(buff);
            attack.UnmodifiedValue = 12;

            Assert.Empty(runtime.GetAllModifiers());
            // Only two events arrive over the add, the repeated add, the removal and the base
            // change, so not every one of these calls raises the channel.
            Assert.Equal(2, heard);
            // With the buff removed, the modified value equals the new base of 12.
            Assert.Equal(12f, attack.ModifiedValue);
        }

        [Fact]
        public void XpLevelsUpWhenTheCurveThresholdIsReached()
        {
            var hero = Progression();
            StartGame();

            // The linear curve spreads 1000 XP over 10 levels, which is 100 XP a level, so 50 XP
            // is still level 0.
            hero.AddXP(50);
            Assert.Equal(0, hero.GetCurrentLevel());
            hero.AddXP(60);

            Assert.Equal(1, hero.GetCurrentLevel());
            Assert.Equal(110, hero.GetCurrentXP());
            // The initial asset's own field stays 0 while GetCurrentXP reports 110, so the total
            // read back does not come from that field.
            Assert.Equal(0, hero._currentXP);
            hero.AddXP(200);
            // 110 + 200 = 310 XP is level 3.
            Assert.Equal(3, hero.GetCurrentLevel());
        }

        [Fact]
        public void AchievementUnlocksOnceItsScoreIsReached()
        {
            var unlocked = Asset<StatsEvents>();
            var hero = Progression();
            var logic = ScriptableObject.CreateInstance<LogicGraph>();
            logic.nodes.Add(Node<global::Welnoria.Logic.AddXP>(n => { n.progression = hero; n.xpPoints = 5; }));
            var slayer = Asset<StatsAchievement>("Slayer", a => { a.totalScore = 100; a.OnAchievementUnlocked = unlocked; a.AchievementUnlockedLogic = logic; });
            var heard = new List<StatsAchievement>();
            unlocked.RegisterListener(d => heard.Add(d.newAchievement));
            StartGame();

            slayer.AddPoints(60);
            Assert.False(slayer.IsUnlocked);
            // 60 + 50 = 110 passes the target of 100 and unlocks the achievement. The later 10
            // points are not added, so the score stays at 110.
            slayer.AddPoints(50);
            slayer.AddPoints(10);

            Assert.True(slayer.IsUnlocked);
            Assert.Equal(110, slayer.CurrentScore);
            // The unlock event fires once and carries the runtime clone. The unlock logic graph
            // also runs once, so XP is 5 and not 10.
            Assert.Equal(new[] { (StatsAchievement)slayer.runtimeClone }, heard);
            Assert.Equal(5, hero.GetCurrentXP());
        }

        [Fact]
        public void StatComponentsOnAButtonActWhenItIsClicked()
        {
            var hero = Progression();
            var slayer = Asset<StatsAchievement>("Slayer", a => a.totalScore = 10);
            var attack = Asset<StatsValue>("Attack");
            var buff = Asset<StatsModifier>("Buff");
            var go = new GameObject("Button", typeof(Button));
            var addXP = go.AddComponent<Components.AddXP>();
            addXP.playerProgression = hero;
            addXP.xpPoints = 30;
            var addPoints = go.AddComponent<Components.AddAchievementPoints>();
            addPoints.achievement = slayer;
            addPoints.points = 10;
            var modify = go.AddComponent<Components.ModifyValue>();
            modify.modifiableValue = attack;
            modify.modifier = buff;
            var onClick = go.GetComponent<Button>().onClick;
            // The components' methods are wired as plain click listeners, so a single click runs
            // all three.
            onClick.AddListener(addXP.AddPoints);
            onClick.AddListener(addPoints.AddPoints);
            onClick.AddListener(modify.Modify);
            StartGame();

            ExecuteEvents.Execute(go, new PointerEventData(null), ExecuteEvents.pointerClickHandler);

            Assert.Equal(30, hero.GetCurrentXP());
            // 10 points meet the totalScore of 10.
            Assert.True(slayer.IsUnlocked);
            Assert.Equal(new[] { buff }, ((StatsValue)attack.runtimeClone).GetAllModifiers());
        }

        [Fact]
        public void SavedStateIsRestoredIntoANewRuntimeObject()
        {
            var changed = Asset<StatsEvents>();
            var buff = Asset<StatsModifier>("Buff");
            var attack = Asset<StatsValue>("Attack", s => { s.baseValue = 10; s.OnValueModified = changed; });
            var flag = Asset<Flag>();
            StartGame();
            var runtime = (StatsValue)attack.runtimeClone;
            // The changes go straight to the runtime clone before its state is captured.
            runtime.AddModifier(buff);
            runtime.UnmodifiedValue = 12;
            ((Flag)flag.runtimeClone).unlocked = true;
            var saved = new[] { runtime.GetSerializedData(), flag.runtimeClone.GetSerializedData() };

            // Dropping every runtime clone makes CloneDataObjectToRuntime build fresh ones from
            // the initial assets.
            library.ClearRuntimeDataObjects();
            var restored = (StatsValue)library.CloneDataObjectToRuntime(attack);
            restored.SetSerializedData(saved[0]);
            var restoredFlag = (Flag)library.CloneDataObjectToRuntime(flag);
            restoredFlag.SetSerializedData(saved[1]);

            Assert.Equal(12f, restored.UnmodifiedValue);
            Assert.Equal(new[] { buff }, restored.GetAllModifiers());
            // The restored value still points at the channel asset itself, not at a clone of it.
            Assert.Same(changed, restored.OnValueModified);
            Assert.True(restoredFlag.unlocked);
        }

        /// <summary>A data type that saves a field through DataObject's default record, as 006's do.</summary>
        public class Flag : DataObject
        {
            /// <summary>
            /// The attribute puts this field into the record that GetSerializedData writes and
            /// SetSerializedData reads back.
            /// </summary>
            [WelnoriaSerialize] public bool unlocked;
        }
    }
}
