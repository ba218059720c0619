/*
 * Tests the village: buildings and an NPC are placed from data objects, a building answers the
 * hero with a prompt and a click with a popup, a chest opens its popup, and the contractor NPC
 * shows its idle line. The helpers build popup prefabs, feedback players that open a popup, and
 * building prefabs wired for interaction. The test registers the data, boots the game, builds the
 * managers on an inactive object, runs the engine, and then checks positions, prompts and open
 * popups.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using TALNENIX.World;
using Feedbacks.Fireball.Popup;
using MoreMountains.Feedbacks;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.World
{
    public class VillageTests : ArenaTest
    {
        static BasePopup Popup(PopupType type)
        {
            // The prefab is named after its popup type and holds the CanvasGroup the popup uses.
            var popup = Engine.NewPrefab(type.ToString(), typeof(CanvasGroup), typeof(BasePopup)).GetComponent<BasePopup>();
            popup.Type = type;
            return popup;
        }

        static MMF_Player Opens(GameObject owner, PopupType type)
        {
            // Adds a feedback player whose only feedback opens the popup of the given type.
            var player = owner.AddComponent<MMF_Player>();
            player.FeedbacksList.Add(new FeedbackOpenPopup { type = type });
            return player;
        }

        /// <summary>A building that the hero may use once its prompt shows, opening the building popup when clicked.</summary>
        GameObject Building(string name)
        {
            var prefab = Engine.NewPrefab(name, typeof(BoxCollider2D), typeof(BaseBuildingPresenter), typeof(BuildingActor), typeof(InteractableBuilding));
            var use = prefab.GetComponent<InteractableBuilding>();
            (use.building, use.selectedFeedbacks, use.CharacterTypes) = (prefab.GetComponent<BuildingActor>(), Opens(prefab, PopupType.BuildingInfoPopup), new() { Character.CharacterTypes.Player });
            // The prompt is a child of the building so it moves with it, and its IsActive shows
            // whether the hero may use the building.
            use.InputActionTriggerObject = Engine.NewPrefab("Prompt", typeof(InputActionTriggerObject)).GetComponent<InputActionTriggerObject>();
            use.InputActionTriggerObject.transform.SetParent(prefab.transform);
            return prefab;
        }

        [Fact]
        public void The_village_places_its_NPC_and_buildings_which_answer_the_hero_and_clicks_and_the_contractor_chats()
        {
            var tree = ScriptableObject.CreateInstance<ContractTree>();
            // The shed is tied to the Shed node of this contract tree.
            tree.techtreeNodes.Add(new TALNENIXTechTreeNode { techID = "Shed" });
            var inn = ScriptableObject.CreateInstance<BuildingData>().With(b => (b.prefab, b.position) = (Building("Inn"), new Vector2(50, 0)));
            // The shed stays locked by the contract node, while the inn has no unlock rule.
            var shed = ScriptableObject.CreateInstance<BuildingData>().With(b => (b.prefab, b.position, b.isUnlockStateContract, b.unlockStateContractTree, b.unlockStateContractNodeID) = (Building("Shed"), new Vector2(-50, 0), true, tree, "Shed"));
            var npc = Engine.NewPrefab("Kiki", typeof(NPCActor), typeof(NPCDialogueDisplayer), typeof(ContractorNPC));
            var chat = npc.GetComponent<ContractorNPC>();
            var bubble = Engine.NewPrefab("Bubble", typeof(Canvas), typeof(CanvasGroup), typeof(DialogueBox), typeof(Text)).GetComponent<DialogueBox>();
            (bubble.DialogueText, bubble.TextPanelCanvasGroup) = (bubble.GetComponent<Text>(), bubble.GetComponent<CanvasGroup>());
            chat.dialogueDisplayer = npc.GetComponent<NPCDialogueDisplayer>();
            (chat.dialogueDisplayer.dialogueBoxPrefab, chat.dialogueDisplayer.offset) = (bubble, npc.transform);
            chat.idleDialogues = new List<DialogueData> { ScriptableObject.CreateInstance<DialogueData>().With(d => d.dialogueLines = new() { new LocalizedString("Npc", "Hello") }) };
            var kiki = ScriptableObject.CreateInstance<NpcData>().With(n => (n.prefab, n.position, n.isBatched) = (npc, new Vector2(0, 40), true));
            foreach (var data in new global::Welnoria.DataObject[] { tree, inn, shed, kiki }) library.AddInitialDataObject(data);
            Boot();
            Popups(Popup(PopupType.BuildingInfoPopup), Popup(PopupType.ChestPopup));
            var chest = new GameObject("Chest").AddComponent<MaterialChest>();
            Set(chest, "_openFeedbacks", chest.gameObject.AddComponent<MMF_Player>());
            var village = new GameObject("Village");
            // The managers are added while the object is inactive so the NPC manager already has
            // its library when it wakes.
            village.SetActive(false);
            village.AddComponent<BuildingManager>();
            village.AddComponent<NPCSpawnManager>().dataLibrary = library;
            village.SetActive(true);
            var hero = new GameObject("Hero", typeof(CircleCollider2D)).AddComponent<Character>().With(c => c.CharacterType = Character.CharacterTypes.Player);
            // Running the engine lets the managers place the buildings and the NPC before anything
            // is checked.
            Engine.Run(2);

            var actors = Object.FindObjectsOfType<BuildingActor>().ToDictionary(a => a.name);
            // The inn is placed at its data position and its presenter carries the inn data's
            // initial guid.
            Assert.Equal((new Vector3(50, 0), inn.initialGuid), (actors["Inn"].transform.position, actors["Inn"].GetComponent<BaseBuildingPresenter>().Id));
            // The NPC gets the runtime clone of its data, not the source asset.
            Assert.Same(kiki.runtimeClone, Object.FindObjectOfType<NPCActor>().npcData);
            Assert.Equal(new Vector3(0, 40), Object.FindObjectOfType<NPCActor>().transform.position);
            Assert.Equal("Hello", Object.FindObjectOfType<NPCActor>().GetComponentInChildren<DialogueBox>().DialogueText.text);

            // The hero enters each building's trigger.
            foreach (var actor in actors.Values) actor.SendMessage("OnTriggerEnter2D", hero.GetComponent<Collider2D>());
            Assert.True(actors["Inn"].GetComponent<InteractableBuilding>().InputActionTriggerObject.IsActive);
            // The inn's prompt shows, but the locked shed's does not.
            Assert.False(actors["Shed"].GetComponent<InteractableBuilding>().InputActionTriggerObject.IsActive);
            actors["Inn"].GetComponent<InteractableBuilding>().OnPointerClick(null);
            Assert.True(PopupManager.GetPopup(PopupType.BuildingInfoPopup).IsOpen);
            // All popups are closed so the chest's popup can be checked by itself.
            PopupManager.CloseAllPopup();
            chest.OnPointerClick(null);
            Assert.True(PopupManager.GetPopup(PopupType.ChestPopup).IsOpen);
        }
    }
}
