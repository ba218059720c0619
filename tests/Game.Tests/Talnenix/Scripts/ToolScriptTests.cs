/*
 * Tests for standalone game scripts, each building its own objects, driving them with Engine.Step,
 * Run or RunSeconds and checking the result. The camera tests cover the Cinemachine controller's
 * move-then-follow and the zoom that follows a skill's range. The rest cover the one-time
 * equipment gift kept in local storage, damage over time and per-type invulnerability, and the
 * level wrapper, curve fill and inventory tab mapping. Map triangulation and paths, A* search,
 * gamepad scrolling and the bullet tester's aim close the set.
 */
using System.Collections.Generic;
using System.Linq;
using Dradaria.Extensions;
using Dradaria.Extensions.Wrappers;
using EnhancedUI.EnhancedScroller;
using MoreMountains.TopDownEngine;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.StandIn;
using Welnoria;
using Welnoria.Techtree;
using Xunit;

namespace Game.Tests.Talnenix.Scripts
{
    /// <summary>Camera control, starter gifts, health and level wrappers, curves, map paths, scroll input and the debug testers.</summary>
    public class ToolScriptTests : ScriptsTest
    {
        [Fact]
        public void CameraMovesToANewTargetBeforeFollowingItAndHoldsStillWhenTheBossSpawns()
        {
            var main = Make<Camera>("Main Camera");
            main.tag = "MainCamera";
            main.transform.position = new Vector3(0, 0, -10);
            var go = new GameObject("VCam");
            // The object is inactive while the camera and controller are added and defaultTarget
            // is set, so the controller starts with a target.
            go.SetActive(false);
            var vcam = go.AddComponent<CinemachineCamera>();
            var controller = go.AddComponent<TALNENIXCinemachineCameraController>();
            controller.defaultTarget = new GameObject("Anchor").transform;
            go.SetActive(true);
            go.transform.position = new Vector3(0, 0, -10);
            var kiki = new GameObject("Kiki").transform;
            kiki.position = new Vector3(4, 2, 0);

            // Over 1 second the camera moves to the target and only then follows it; at 0.5 s
            // Follow is still unset.
            controller.StartFollowing(kiki, 1f);
            Engine.RunSeconds(0.5f);
            Assert.Null(vcam.Follow);
            Engine.RunSeconds(0.6f);
            Assert.Same(kiki, vcam.Follow);
            // The camera reaches the target's x and y and keeps its own z of -10.
            Assert.Equal(new Vector3(4, 2, -10), go.transform.position);

            // A boss EnemySpawned event sets Follow back to defaultTarget.
            DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemySpawned, EventOriginType.Boss);
            Assert.Same(controller.defaultTarget, vcam.Follow);
        }

        [Fact]
        public void SkillRangeWidensTheFieldOfViewAndADungeonClearStopsTheZoom()
        {
            var go = new GameObject("VCam");
            go.SetActive(false);
            var vcam = go.AddComponent<CinemachineCamera>();
            var zoom = go.AddComponent<TALNENIXCinemachineCameraZoom>();
            go.SetActive(true);
            // A range stat of 198, stored under the skill's stats container.
            var range = new RuntimeStatDefinition(Constant.SkillStat.RANGE_DEF_ID, StatValueType.Float);
            range.ValueFloat.Value = 198;
            var stats = new RuntimeStatsContainer();
            stats.Records[Constant.SkillStat.RANGE_DEF_ID] = new StatRecord(range);
            var skillObject = new GameObject("Skill");
            // The skill object stays inactive, so the skill's own component doesn't run.
            skillObject.SetActive(false);
            var skill = skillObject.AddComponent<HeroSkill>();
            skill.skillSo = Asset<SkillSO>();
            Set(skill, "_skillStats", stats);
            // Field of view before any skill update.
            Assert.Equal(90f, vcam.Lens.FieldOfView);

            // After this skill update the field of view eases toward 115.
            SkillHandlerUpdateEvent.Trigger(skill, new List<HeroSkill> { skill });
            Engine.RunSeconds(5f);
            // After 5 s the view has widened but not arrived.
            Assert.InRange(vcam.Lens.FieldOfView, 91f, 114f);
            Engine.RunSeconds(5.2f);
            // By 10.2 s it has settled at 115, to two decimals.
            Assert.Equal(115f, vcam.Lens.FieldOfView, 2);

            // A zoom to 60 over 2 seconds, cut off halfway by the dungeon-clear signal.
            zoom.OnCameraZoomEvent(MoreMountains.Feedbacks.MMCameraZoomModes.Set, 60, 2, 0, null, false);
            Engine.RunSeconds(0.5f);
            DungeonManager.Instance.OnDungeonClear.OnNext(R3.Unit.Default);
            var stopped = vcam.Lens.FieldOfView;
            Engine.RunSeconds(2f);
            // No change after the clear: the zoom stopped where it was.
            Assert.Equal(stopped, vcam.Lens.FieldOfView);
        }

        [Fact]
        public void StarterGiftIsGivenOnceAndHidesItsButton()
        {
            var library = Asset<DataLibrary>();
            var gold = Asset<TechtreeResources>(g => g.title = "Gold");
            library.AddInitialDataObject(gold);
            // gold is an initial object of the library the save manager gets as its TALNENIX data.
            var save = SaveLoad((TALNENIXDataType.TALNENIX, library));
            // One frame passes before the giver is used.
            Engine.Step();
            var button = new GameObject("GiftButton");
            var giver = Make<EquipmentGiver>();
            giver.ToGiveList.Add(new ToGiveEquipmentData { techtreeResources = gold, count = 50 });
            // isGiveOnce with key starter limits the gift to one time across calls.
            Set(giver, "isGiveOnce", true);
            Set(giver, "giveOnceKey", "starter");
            Set(giver, "gameObjectToDisable", button);

            giver.Give();
            // The second call gives nothing.
            giver.Give();

            // 50, not 100, in the library's runtime copy of gold.
            Assert.Equal(50, ((TechtreeResources)library.GetRuntimeDataObjectByInitialGuid(gold.initialGuid)).value);
            Assert.False(button.activeSelf);
            // The once flag is stored as 1 under a key ending in the giveOnceKey, starter.
            Assert.Equal(1, save.LocalStorage.Get("TALNENIX_EquipmentGiver_Once_starter", 0));
        }

        [Fact]
        public void DamageOverTimeTicksAtItsIntervalOncePerInstigatorAndTypeInvulnerabilityIsPerType()
        {
            var health = Make<MMHealthWrapper>();
            health.MaximumHealth = health.InitialHealth = health.CurrentHealth = 100;
            var poison = Asset<DamageType>();
            var fire = Asset<DamageType>();
            var snake = new GameObject("Snake");

            // 3 ticks of 10 at 1-second intervals from the snake with type poison; the repeat call
            // with the same instigator and type doesn't start a second run.
            health.DamageOverTime(10, snake, 0, 0, Vector3.zero, null, 3, 1f, true, poison);
            health.DamageOverTime(10, snake, 0, 0, Vector3.zero, null, 3, 1f, true, poison);
            Engine.Step();
            // First tick on the next frame: 100 - 10 = 90.
            Assert.Equal(90, health.CurrentHealth);
            Assert.True(health.IsDamageOverTimeRunning(poison, snake));
            Engine.RunSeconds(2.1f);
            // Two more ticks in 2.1 s: 90 - 20 = 70, and the run has ended.
            Assert.Equal(70, health.CurrentHealth);
            Assert.False(health.IsDamageOverTimeRunning(poison));

            // Damage is disabled for fire alone, so poison can still hurt.
            health.DamageDisabled(fire);
            Assert.True(health.IsInvulnerableAgainst(fire));
            Assert.False(health.IsInvulnerableAgainst(poison));

            // A repeat count of 0 starts no run.
            health.DamageOverTime(10, snake, 0, 0, Vector3.zero, null, 0, 1f, true, poison);
            Engine.Step();
            Assert.False(health.IsDamageOverTimeRunning(poison));
        }

        [Fact]
        public void PausingWithoutPlayersIsSafeAndLevelCurvesAndTabsMapAsTheInventoryExpects()
        {
            var level = Make<LevelManagerWrapper>();
            // With no player list, pausing still completes and leaves a list set.
            level.Players = null;
            GameManager.Instance.Pause();
            var curve = new AnimationCurve();

            // 5 keys ending at 3; starting from 1 the step is (3 - 1) / 4 = 0.5, giving 1, 1.5, 2,
            // 2.5 and 3.
            curve.AutoFill(5, 3, AnimationCurveType.Linear);

            Assert.NotNull(level.Players);
            Assert.Equal(new[] { 1f, 1.5f, 2f, 2.5f, 3f }, curve.keys.Select(k => k.value));
            // Ring maps to an equipment target and back; Artifact has no equipment target.
            Assert.Equal(InventoryTabType.Ring, InventoryTabType.Ring.ToEquipmentTypeTarget().ToInventoryTabType());
            Assert.Equal(EquipmentTypeTarget.None, InventoryTabType.Artifact.ToEquipmentTypeTarget());
        }

        [Fact]
        public void MapGeneratorTriangulatesItsPointsAndFindsAPathAlongTheEdgesToTheEnd()
        {
            var generator = Make<DungeonMapGenerator>();
            // Four square corners and one inner point.
            generator.vertexList.AddRange(new[] { new Vector2(0, 0), new Vector2(10, 10), new Vector2(10, 0), new Vector2(0, 10), new Vector2(4, 6) });
            generator.pathCount = 1;

            generator.TryTriangulator();
            generator.GeneratePaths();

            // triangles is a flat list of index triples; five points give at least 3 triangles, so
            // 9 entries.
            Assert.Equal(0, generator.triangles.Count % 3);
            Assert.True(generator.triangles.Count >= 9);
            var path = generator.pathList.Single();
            // pathCount 1 gives exactly one path, and its last point is the corner (10, 10).
            Assert.Equal(new Vector2(10, 10), path.Last().Position);
        }

        [Fact]
        public void AStarTakesTheShorterPathOverTheOneTheHeuristicFavours()
        {
            // Via x the path costs about 9.43 + 5.39 = 14.82 and via y and z about 2.24 + 4 + 4.12
            // = 10.36, while x's straight-line estimate to g, 5.39, is below y's 8.06.
            var (s, x, y, z, g) = (new DataStructure.Graph.Vertex(0, 0), new DataStructure.Graph.Vertex(8, 5), new DataStructure.Graph.Vertex(2, -1), new DataStructure.Graph.Vertex(6, -1), new DataStructure.Graph.Vertex(10, 0));
            var graph = new DataStructure.Graph.Graph();
            foreach (var (a, b) in new[] { (s, x), (x, g), (s, y), (y, z), (z, g) }) graph.AddNewEdge(new DataStructure.Graph.Edge(a, b));

            // The result leaves out the start vertex and ends at the goal.
            Assert.Equal(new[] { y, z, g }, Algorithm.AStar.Search(graph, s, g));
        }

        [Fact]
        public void StickScrollsTheListWhileHeldAndStopsOnRelease()
        {
            // A virtual gamepad whose right stick drives a UI Scroll action.
            var pad = InputSystem.AddDevice<Gamepad>();
            var asset = Asset<InputActionAsset>();
            var scroll = asset.AddActionMap("UI").AddAction("Scroll", binding: "<Gamepad>/rightStick");
            scroll.Enable();
            var list = new GameObject("List", typeof(RectTransform));
            ((RectTransform)list.transform).sizeDelta = new Vector2(100, 100);
            var scroller = list.AddComponent<EnhancedScroller>();
            scroller.Delegate = new Rows();
            // The list is inactive while the control is added and given its inputAction and
            // scroller, so it enables with both.
            list.SetActive(false);
            var control = list.AddComponent<ScrollControlWithInputAction>();
            Set(control, "inputAction", InputActionReference.Create(scroll));
            Set(control, "scroller", scroller);
            list.SetActive(true);
            // The rows give 10 cells of 100, 1000 units of content in a 100-unit view, so position
            // 500 lies inside the range.
            Engine.Step();
            scroller.ScrollPosition = 500;

            // Stick up at 0.5 for two 0.1 s frames: 500 - 2 × 0.5 × 0.1 × 900 = 410.
            InputState.Change(pad.rightStick, new Vector2(0, 0.5f));
            Engine.Run(2, 0.1f);
            Assert.Equal(500 - 2 * 0.5f * 0.1f * 900, scroller.ScrollPosition, 2);
            InputState.Change(pad.rightStick, Vector2.zero);
            Engine.Run(2, 0.1f);
            // Once released, the list stays at 410.
            Assert.Equal(410, scroller.ScrollPosition, 2);
        }

        sealed class Rows : IEnhancedScrollerDelegate
        {
            public int GetNumberOfCells(EnhancedScroller scroller) => 10;
            public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) => 100;
            public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) =>
                new GameObject("Row").AddComponent<EnhancedScrollerCellView>();
        }

        [Fact]
        public void BulletTesterTurnsItsAimWhileAnArrowKeyIsHeld()
        {
            // Holding the right arrow for one 0.1 s frame turns the aim 10 degrees away from down,
            // and releasing it stops the turn.
            var tester = Make<Test.BulletTester>();
            Input.SetKey(KeyCode.RightArrow, true);
            Engine.Step(0.1f);
            Input.SetKey(KeyCode.RightArrow, false);
            Engine.Step(0.1f);

            Assert.Equal(10f, Mathf.Abs(Vector2.SignedAngle(Vector2.down, tester.direction)), 3);
        }
    }
}
