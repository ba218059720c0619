/*
 * Collects damage hits per skill and turns them into running totals in batches. Register queues a
 * DamageLog and creates the skill's DamageLogWrapper the first time its id is seen. Compute then
 * advances the total elapsed time, folds every queued log into its wrapper's overall and
 * per-subcategory totals, and empties the queue. GetValues returns the wrappers with the highest
 * total damage first, and Reset discards everything.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.World;

namespace TALNENIX
{
    public class DamageLogContainer
    {
        public float TotalSeconds { get; private set; }

        private Dictionary<string, DamageLogWrapper> _dataById = new();
        private List<DamageLog> _uncomputedLogs = new();
        
        public void Reset()
        {
            TotalSeconds = 0;
            _dataById = new Dictionary<string, DamageLogWrapper>();
            _uncomputedLogs = new List<DamageLog>();
        }

        // Returns true if succeeded, false if skill id already added
        public bool Register(HeroSkill skill, double damageAmount, string subCategory)
        {
            // The log is queued even when the skill is already known; the id is skillSo.name, so
            // skills sharing that name share one wrapper.
            _uncomputedLogs.Add(new DamageLog(skill.skillSo.name, damageAmount, subCategory));
            if (!_dataById.ContainsKey(skill.skillSo.name))
            {
                var newDamageValues = new DamageLogWrapper(skill);
                _dataById.Add(skill.skillSo.name, newDamageValues);
                return true;
            }

            return false;
        }

        public void Compute(float elapsedTime)
        {
            // TotalSeconds keeps growing until Reset, so damage per second is averaged over all
            // time since then, not over this batch.
            TotalSeconds += elapsedTime;
            foreach (var uncomputedLog in _uncomputedLogs)
            {
                // This lookup finds an entry for every queued log, because Register adds a wrapper
                // for each id it queues.
                var dataValues = _dataById[uncomputedLog.ID];
                dataValues.Logs.Add(uncomputedLog);
                dataValues.Values.TotalDamage += uncomputedLog.DamageAmount;
                // Example: with TotalSeconds at 1 and hits of 30 and 20, TotalDamage becomes 50
                // and DamagePerSecond 50; while TotalSeconds is 0 the double division gives
                // infinity or NaN.
                dataValues.Values.DamagePerSecond = dataValues.Values.TotalDamage / TotalSeconds;
                dataValues.Values.Count++;

                // Logs with a null or empty subcategory count only toward the skill's overall
                // totals.
                if (!string.IsNullOrEmpty(uncomputedLog.SubCategory))
                {
                    if (!dataValues.SubCategoryValues.ContainsKey(uncomputedLog.SubCategory))
                    {
                        dataValues.SubCategoryValues.Add(uncomputedLog.SubCategory, new DamageLogComputedValues());
                    }

                    var subCategoryValues = dataValues.SubCategoryValues[uncomputedLog.SubCategory];
                    subCategoryValues.TotalDamage += uncomputedLog.DamageAmount;
                    subCategoryValues.DamagePerSecond = subCategoryValues.TotalDamage / TotalSeconds;
                    subCategoryValues.Count++;
                }
            }
            _uncomputedLogs.Clear();
        }

        public List<DamageLogWrapper> GetValues()
        {
            return _dataById.Values.OrderByDescending(wrapper => wrapper.Values.TotalDamage).ToList();
        }
    }
}
