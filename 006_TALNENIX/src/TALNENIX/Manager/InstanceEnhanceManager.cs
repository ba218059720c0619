/*
 * Shows, opens and applies instance enhancements for the current hero. The enhance icon is shown
 * by raising an event that carries the time limit from Setting, and the choice popup is opened
 * through PopupManager. A chosen enhancement either upgrades the hero's stats or drops an item
 * that slides out from the hero. Candidates are drawn from the assigned loot table.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.UI;
using TALNENIX.World;
using DG.Tweening;
using Dradaria;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.Tools;

namespace TALNENIX.Manager
{
    public class InstanceEnhanceManager : MMSingleton<InstanceEnhanceManager>
    {
        public InstanceEnhanceSetting Setting;
        public InstanceEnhanceLootTable EnhanceLootTable;
        
        public void ShowInstanceEnhanceIcon()
        {
            D.Log("Show Instance Enhance");
            InstanceEnhanceButtonActiveEvent.Trigger(Setting.TimeLimit);
        }

        public void PlayInstanceEnhance()
        {
            D.Log("Play Instance Enhance");
            PopupManager.OpenPopup(PopupType.InstanceEnhancePopup);
        }

        public void ApplyInstanceEnhance(InstanceEnhanceData instanceEnhance)
        {
            // Enhancement types other than these two cases are ignored.
            switch (instanceEnhance.Type)
            {
                case InstanceEnhanceType.StatUpgrade:
                    ApplyStatUpgrade(instanceEnhance);
                    break;
                case InstanceEnhanceType.SpawnItem:
                    ApplyItemSpawn(instanceEnhance);
                    break;
            }
        }

        /// <summary>
        /// OnApply runs even when the hero is dead; only the stat change itself needs a living
        /// hero.
        /// </summary>
        private void ApplyStatUpgrade(InstanceEnhanceData instanceEnhance)
        {
            var hero = HeroManager.Instance.Hero;
            if (hero.CharacterHealth.CurrentHealth > 0f)
            {
                hero.ApplyInstanceEnhance(instanceEnhance);
            }
            instanceEnhance.OnApply();
        }

        /// <summary>
        /// The item is placed on the hero and then tweened for 0.5 s to a random point at a radius
        /// between the range's x and y. For example, with range (1, 3) and radius 2, it lands 2
        /// units away in a random direction in the XY plane. It is activated only after
        /// positioning, so it never appears anywhere else first.
        /// </summary>
        private void ApplyItemSpawn(InstanceEnhanceData instanceEnhance)
        {
            var hero = HeroManager.Instance.Hero;
            if (hero.CharacterHealth.CurrentHealth > 0f)
            {
                var deathDrop = SpawnItem(instanceEnhance.ItemPrefab);
                deathDrop.transform.position = hero.transform.position;
                float radius = UnityEngine.Random.Range(instanceEnhance.ItemSpawnRangeMinMax.x, instanceEnhance.ItemSpawnRangeMinMax.y);
                Vector3 destination = UnityEngine.Random.insideUnitCircle;
                destination.Normalize();
                destination *= radius;
                destination += deathDrop.transform.position;
                deathDrop.gameObject.SetActive(true);
                deathDrop.transform.DOMove(destination, 0.5f).SetEase(Ease.OutCubic).Play();
            }
        }

        /// <summary>
        /// The prefab is deactivated during Instantiate so that the copy starts inactive and its
        /// Awake and OnEnable wait for SetActive(true). The prefab's own active state is then
        /// restored. The copy is moved into this manager's scene.
        /// </summary>
        private GameObject SpawnItem(GameObject gameObjectToSpawn)
        {
            bool cacheActiveSelf = gameObjectToSpawn.activeSelf;
            
            gameObjectToSpawn.SetActive(false);
            GameObject spawnObject = Instantiate(gameObjectToSpawn);
            gameObjectToSpawn.SetActive(cacheActiveSelf);
            
            SceneManager.MoveGameObjectToScene(spawnObject, gameObject.scene);
            return spawnObject;
        }

        public List<InstanceEnhanceData> GetInstanceEnhanceCandidate(int num)
        {
            return EnhanceLootTable.GetCandidates(num);
        }
    }
}
