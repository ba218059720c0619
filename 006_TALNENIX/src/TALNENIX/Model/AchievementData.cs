/*
 * Stores an achievement's localized title and description, its per-platform ids, a type, and a
 * current and maximum score. AchievementEvent is a static event hub that SetUnlocked and
 * SetProgress fire after changing the score. CurrentScore forwards reads and writes to
 * runtimeClone when this object is not the runtime instance and a clone exists. Saving copies the
 * score into AchievementDataRuntime, and loading writes it back.
 */
using UnityEngine;
using UnityEngine.Localization;
using Welnoria;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;

namespace TALNENIX.Model
{
  public struct AchievementEvent
  {
    public delegate void Delegate(AchievementData achievement);
    static event Delegate OnEvent;

    /// <summary>
    /// Clears all subscribers at subsystem registration, so handlers from an earlier editor play
    /// session are dropped when domain reload is off.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    static void RuntimeInitialization()
        => OnEvent = null;

    public static void Register(Delegate callback)
      => OnEvent += callback;
    
    public static void Unregister(Delegate callback)
      => OnEvent -= callback;

    public static void Trigger(AchievementData achievement)
      => OnEvent?.Invoke(achievement);
  }

  [System.Serializable]
  public sealed class PlatformAchievementId
  {
    public AchievementPlatformType Platform;
    public string Id;

    public override string ToString()
        => string.Format("{0}:{1}", this.Platform, this.Id);
  }

  public class AchievementData : DataObject
  {
    [SerializeField] LocalizedString LocalizedTitle;
    public LocalizedString Title => LocalizedTitle;

    [SerializeField] LocalizedString LocalizedDesc;
    public LocalizedString Desc => LocalizedDesc;

    [SerializeField] List<PlatformAchievementId> Ids = new List<PlatformAchievementId>();

    /// only use in runtimeclone
    [SerializeField] int currentScore;
    public int CurrentScore
    {
      get
      {
        // Only a non-runtime object with a clone forwards, so an asset and its clone report one
        // shared score.
        if (isRuntimeInstance == false && runtimeClone != null)
          return (runtimeClone as AchievementData).CurrentScore;

        return currentScore;
      }
      internal set
      {
        if (isRuntimeInstance == false && runtimeClone != null)
        {
          (runtimeClone as AchievementData).CurrentScore = value;
          return;
        }

        currentScore = value;
      }
    }

    [SerializeField] AchievementType type;
    public AchievementType Type => type;

    [SerializeField] int maxScore = 0;
    public int MaxScore => maxScore;

    /// <summary>
    /// Returns an empty string when the list is null or empty, or has no entry for the platform.
    /// When several entries share a platform, the first one wins.
    /// </summary>
    public string GetPlatformAchievementId(AchievementPlatformType platform)
    {
      if (this.Ids == null || this.Ids.Count <= 0)
        return string.Empty;

      var q = this.Ids.FirstOrDefault(id => id.Platform == platform);
      if (q == null)
        return string.Empty;
      
      return q.Id;
    }

    #region Save Load
    public override SerializableDataObject GetSerializedData()
    {
        return new AchievementDataRuntime(this);
    }

    public override void SetSerializedData(object _data)
    {
        // Writes the field directly instead of going through CurrentScore, so the clone forwarding
        // is not applied here.
        currentScore = (_data as AchievementDataRuntime).currentScore;
    }

    public virtual void LoadDTO(AchievementDTO dto)
    {
      // Like SetSerializedData, this sets the local field without forwarding to a runtime clone.
      this.currentScore = dto.Value;
    }
    #endregion

    public void SetUnlocked()
    {
      // This writes through CurrentScore, so a runtime clone receives the value. The event fires even
      // when the achievement was already unlocked.
      this.CurrentScore = this.MaxScore;
      AchievementEvent.Trigger(this);
    }

    /// <summary>
    /// Nothing is clamped to MaxScore. With CurrentScore at 3, SetProgress(3) returns without
    /// firing the event, while SetProgress(4) stores 4 and fires it.
    /// </summary>
    public void SetProgress(int value)
    {
      if (this.CurrentScore == value)
      {
        return;
      }
      
      this.CurrentScore = value;
      
      AchievementEvent.Trigger(this);
    }
  }

  public class AchievementDataRuntime: SerializableDataObject
  {
    public int currentScore;

    public AchievementDataRuntime(AchievementData _data)
    {
      // Reads through the CurrentScore getter, so a forwarding asset saves its clone's score.
      currentScore = _data.CurrentScore;
    }
  }
}
