/*
 * Picks skill targets from EnemyManager's enemy table. Candidates must lie within the skill's
 * range of the owner and have a live presenter transform. GetTarget maps the pattern's position
 * type to the owner itself, the nearest or randomly picked enemy, or the first enemy inside the
 * camera viewport. GetTargets chooses between a nearest search and a random search by target type,
 * and each search has a separate path for single and multiple targets. Distances are compared
 * squared throughout.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class SkillTargetingModule : SkillModule
    {
        /// <summary>
        ///    Based on pattern's skillPositionType, return a target by its type
        ///    SkillPositionType.BasedOnOwner,
        ///    SkillPositionType.BasedOnTarget,
        ///    SkillPositionType.BasedOnScreen
        /// </summary>
        public Transform GetTarget()
        {
            switch (skill.Pattern.skillPositionType)
            {
                case SkillPositionType.BasedOnOwner:
                case SkillPositionType.FollowOwner:
                    return self;
                case SkillPositionType.BasedOnTarget:
                    var listTarget = TargetingBasedOnTarget(1);
                    // TargetingBasedOnTarget returns null instead of an empty list, so ?.First()
                    // yields null when nothing is in range.
                    return listTarget?.First();
                case SkillPositionType.BasedOnScreen:
                    // All in-range candidates are fetched in order before the viewport filter, so
                    // the first visible one is returned even if an earlier one is off screen.
                    var visibleTargets = TargetingBasedOnTarget(int.MaxValue)?.
                        Where(tr => IsInViewport(tr)).ToList();
                    return visibleTargets != null && visibleTargets.Count > 0 ? visibleTargets.First() : null;
                default:
                    // Any other position type falls back to the same single nearest-or-random
                    // lookup as BasedOnTarget.
                    return TargetingBasedOnTarget(1)?.First();
            }
        }

        /// <summary>
        /// Unlike TargetingBasedOnTarget, this returns an empty list when nothing matches and
        /// honours the excludes.
        /// </summary>
        public List<Transform> GetPotentialTargetTransforms(int num, IEnumerable<Transform> excludes = null)
        {
            var origin = (Vector2)self.position;
            var range = skill.Range;
            return GetTargets(num, origin, range, excludes, skill.Pattern.skillTargetType);
        }

        private List<Transform> TargetingBasedOnTarget(int num)
        {
            var origin = (Vector2)self.position;
            var range = skill.Range;
            var targets = GetTargets(num, origin, range, null, skill.Pattern.skillTargetType);
            // An empty result is turned into null so that callers can chain ?.First() without
            // hitting an empty sequence.
            return targets.Count > 0 ? targets : null;
        }

        private List<Transform> GetTargets(
            int num, Vector2 origin, float range,
            IEnumerable<Transform> excludes,
            SkillTargetType targetType)
        {
            // The excludes are copied into a set so each candidate check is a constant-time lookup
            // instead of a scan of the sequence.
            var excludeSet = excludes != null ? new HashSet<Transform>(excludes) : null;
            var result = new List<Transform>();

            // With no manager, no table or an empty table, an empty list is returned before any
            // search runs.
            if (!EnemyManager.HasInstance || 
                EnemyManager.Instance.EnemyTable == null ||
                EnemyManager.Instance.EnemyTable.Count == 0)
                return result;

            // Squaring the range once lets every check use sqrMagnitude without a square root; for
            // example, a range of 5 becomes 25.
            var rangeSqr = range * range;

            switch (targetType)
            {
                case SkillTargetType.RandomTarget:
                    result.AddRange(FindRandomTargets(num, origin, rangeSqr, excludeSet));
                    break;

                // Unlisted target types share the nearest-target path with None and NearestTarget.
                default:
                case SkillTargetType.None:
                case SkillTargetType.NearestTarget:
                    result.AddRange(FindNearestTargets(num, origin, rangeSqr, excludeSet));
                    break;
            }

            return result;
        }

        private List<Transform> FindNearestTargets(
            int num, 
            Vector2 origin, 
            float rangeSqr, 
            HashSet<Transform> excludeSet)
        {
            var enemies = EnemyManager.Instance.EnemyTable.Values;
            var result = new List<Transform>();

            // A num of zero or less also takes this branch, so it still returns at most one
            // target.
            if (num <= 1)
            {
                // 単体ターゲット: 最も近い敵のみ
                Transform best = null;
                float bestDist = float.MaxValue;

                foreach (var enemy in enemies)
                {
                    var presenter = enemy.EnemyPresenter;
                    var tr = presenter ? presenter.transform : null;
                    if (tr == null) continue;
                    if (excludeSet != null && excludeSet.Contains(tr)) continue;

                    float distSqr = (enemy.Position - origin).sqrMagnitude;
                    // Only strictly greater is rejected, so an enemy at offset (3,4) with a range
                    // of 5 (25 against 25) is still in range.
                    if (distSqr > rangeSqr) continue;

                    // The strict < keeps the first enemy found when two are at the same distance.
                    if (distSqr < bestDist)
                    {
                        bestDist = distSqr;
                        best = tr;
                    }
                }

                if (best != null) result.Add(best);
            }
            else
            {
                // 複数ターゲット: LINQのOrderByを避けてソートリストを使用
                var candidates = new List<(Transform tr, float distSqr)>();

                foreach (var enemy in enemies)
                {
                    var presenter = enemy.EnemyPresenter;
                    var tr = presenter ? presenter.transform : null;
                    if (tr == null) continue;
                    if (excludeSet != null && excludeSet.Contains(tr)) continue;

                    float distSqr = (enemy.Position - origin).sqrMagnitude;
                    if (distSqr > rangeSqr) continue;

                    candidates.Add((tr, distSqr));
                }

                if (candidates.Count == 0) return result;

                // 距離でソート (Comparisonデリゲートはキャッシュされるため GC Allocation を軽減)
                candidates.Sort((a, b) => a.distSqr.CompareTo(b.distSqr));

                // Takes the closest num candidates, or all of them when fewer are in range;
                // List.Sort is unstable, so ties may come back in either order.
                int takeCount = Mathf.Min(num, candidates.Count);
                for (int i = 0; i < takeCount; i++)
                {
                    result.Add(candidates[i].tr);
                }
            }

            return result;
        }

        private List<Transform> FindRandomTargets(
            int num, 
            Vector2 origin, 
            float rangeSqr, 
            HashSet<Transform> excludeSet)
        {
            var enemies = EnemyManager.Instance.EnemyTable.Values;
            var result = new List<Transform>();

            // As in the nearest search, a num of zero or less still yields at most one target.
            if (num <= 1)
            {
                // 単体ランダムターゲット (Reservoir Sampling O(1) メモリアロケーションなし)
                Transform randomTarget = null;
                int count = 0;

                foreach (var enemy in enemies)
                {
                    var presenter = enemy.EnemyPresenter;
                    var tr = presenter ? presenter.transform : null;
                    if (tr == null) continue;
                    if (excludeSet != null && excludeSet.Contains(tr)) continue;
                    if ((enemy.Position - origin).sqrMagnitude > rangeSqr) continue;

                    count++;
                    // The k-th in-range candidate replaces the pick with chance 1/k, which gives
                    // each candidate about an equal share; with three candidates, the third wins
                    // 1/3, and the first survives 1/2 × 2/3 = 1/3.
                    if (Random.value < 1f / count)
                    {
                        randomTarget = tr;
                    }
                }

                if (randomTarget != null) result.Add(randomTarget);
            }
            else
            {
                // 複数ランダムターゲット
                var candidates = new List<Transform>();

                foreach (var enemy in enemies)
                {
                    var presenter = enemy.EnemyPresenter;
                    var tr = presenter ? presenter.transform : null;
                    if (tr == null) continue;
                    if (excludeSet != null && excludeSet.Contains(tr)) continue;

                    if ((enemy.Position - origin).sqrMagnitude > rangeSqr) continue;
                    candidates.Add(tr);
                }

                if (candidates.Count == 0) return result;

                // シャッフルして先頭からnum個取得 (Fisher-Yates)
                int shuffleCount = Mathf.Min(num, candidates.Count);
                for (int i = 0; i < shuffleCount; i++)
                {
                    // The swap runs only for the first shuffleCount slots, and each index is drawn
                    // from i to Count-1; with 5 candidates and num 2, slot 0 draws from 0–4 and
                    // slot 1 from 1–4, so the picks never repeat.
                    int randIndex = Random.Range(i, candidates.Count);
                    var temp = candidates[i];
                    candidates[i] = candidates[randIndex];
                    candidates[randIndex] = temp;

                    result.Add(candidates[i]);
                }
            }

            return result;
        }

        private bool IsInViewport(Transform tr)
        {
            Vector3 viewPos = Camera.main.WorldToViewportPoint(tr.position);
            // Only x and y are tested against the inclusive 0–1 viewport range; the depth
            // component is not checked.
            return viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1;
        }
    }
}
