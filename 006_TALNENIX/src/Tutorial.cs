using System.Collections.Generic;
using TALNENIX.Common;
using Welnoria;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Events;
using TALNENIX.Model;
using TALNENIX.Manager;
using Plugins.Analytics;
using Welnoria.Techtree;
using TALNENIX.UI;
using Dradaria;

/// <summary>
/// Runs its tasks in list order; each task's completion event advances to the next, and the last
/// one completes the tutorial.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public DataLibrary dataLibrary;
    public TutorialData tutorialData;
    [SerializeField] AchievementData tutorialClearAchievement;

    public bool autoPlayTutorialAtInit = true;
    public int tutorialOrder = 0;
    public bool activeTempInventory = false;
    public List<TutorialTask> tasks = new List<TutorialTask>();
    public int currentTaskIndex = 0;
    public UnityEvent OnTutorialEnd;

    protected bool _isCompleted;

    /// <summary>
    /// Ready is raised only after the tasks exist, so listeners can start the tutorial straight
    /// away.
    /// </summary>
    protected virtual void Start()
    {
        Initialization();
        TutorialEvent.Trigger(TutorialEventTypes.Ready, this);
    }

    public virtual bool IsValidToAutoPlay()
    {
        // Reads the runtime clone, so completion state comes from runtime data rather than the
        // asset.
        TutorialData data = tutorialData.runtimeClone as TutorialData;
        if (data == null)
        {
            return false; // No tutorial data available
        }

        if (data.isComplete)
        {
            return false; // Tutorial has already been completed
        }
        return true;
    }

    /// <summary>
    /// Creates task instances from the tutorial data.
    /// </summary>
    protected virtual void Initialization()
    {
        foreach (GameObject taskTemplate in tutorialData.TutorialTasks)
        {
            // Each template is cloned, so the tasks belong to this tutorial and templates stay
            // unchanged.
            GameObject taskGo = Instantiate(taskTemplate);
            taskGo.transform.name = taskTemplate.name;
            tasks.Add(taskGo.MMGetComponentNoAlloc<TutorialTask>());
        }
        Reset();
    }

    /// <summary>
    /// Resets this tutorial so that it can be run again.
    /// </summary>
    public void Reset()
    {
        currentTaskIndex = 0;
        foreach (TutorialTask task in tasks)
        {
            // Tasks start inactive; StartTask activates only the current one.
            task.gameObject.SetActive(false);
            task.transform.SetParent(transform);
            task.transform.localScale = Vector3.one;
            task.transform.localPosition = Vector3.zero;
            task.associatedTutorial = this;
            task.Reset();
        }
        _isCompleted = false;
    }

    /// <summary>
    /// Starts the tutorial, will trigger a Start TutorialEvent.
    /// </summary>
    public virtual void StartTutorial()
    {
        TutorialEvent.Trigger(TutorialEventTypes.Start, this);
        StartTask(currentTaskIndex);
    }

    /// <summary>
    /// Triggers the start task step of a specific task.
    /// </summary>
    public virtual void StartTask(int index)
    {
        // Raises negative indexes to 0; the upper bound is checked below.
        index = Mathf.Clamp(index, 0, index);
        if (tasks.Count > index && tasks[index] != null)
        {
            tasks[index].gameObject.SetActive(true);
            tasks[index].DoStart();
        }
        else
        {
            MMDebug.DebugLogTime($"TutorialStep:StartTask - Task {index} does not exist");
        }
    }

    /// <summary>
    /// Marks the tutorial as completed.
    /// </summary>
    public virtual void Complete()
    {
        _isCompleted = true;

        // Unlocks the achievement only while it is not yet at its maximum score.
        if (tutorialClearAchievement != null)
        {
            AchievementData achievementData = tutorialClearAchievement.runtimeClone as AchievementData;
            if (achievementData != null && achievementData.CurrentScore < achievementData.MaxScore)
            {
                achievementData.SetUnlocked();
            }
        }
        TutorialEvent.Trigger(TutorialEventTypes.Complete, this);
    }

    /// <summary>
    /// Skips the tutorial, will trigger a Skip TutorialEvent.
    /// </summary>
    public void Skip()
    {
        _isCompleted = true;
        TutorialEvent.Trigger(TutorialEventTypes.Skip, this);
    }

    /// <summary>
    /// Method is called when a task in this tutorial is complete. Will either move to the next task or complete the tutorial.
    /// </summary>
    protected virtual void OnTaskComplete()
    {
        // Ignores task events once the tutorial has completed or been skipped.
        if (_isCompleted) { return; }

        MMDebug.DebugLogTime($"Tutorial: {tutorialData.guid} - Task {currentTaskIndex} Completed");
        // Analytics receive the index of the task that just finished; for example the first task
        // reports 0.
        MMSingleton<AnalyticsPlugin>.Instance.TutorialEnd("tutorial", currentTaskIndex);
        tasks[currentTaskIndex].Reset();
        currentTaskIndex++;
        if (currentTaskIndex < tasks.Count)
        {
            StartTask(currentTaskIndex);
        }
        else
        {
            Complete();
        }
    }

    protected virtual void OnTaskFailed()
    {
        if (_isCompleted) { return; }

        MMDebug.DebugLogTime($"Tutorial: {tutorialData.guid} - Task {currentTaskIndex} Failed");
        // A failed task ends the whole tutorial and sets the index back to 0 for a later run.
        tasks[currentTaskIndex].Reset();
        Complete();
        currentTaskIndex = 0;
    }

    /// <summary>
    /// OnTutorialTaskEvent, if the task belongs to this tutorial, moves on when it completes or fails.
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="task"></param>
    protected virtual void OnTutorialTaskEvent(TutorialTaskEventTypes eventType, TutorialTask task)
    {
        // Task events are global, so only tasks owned by this tutorial are handled.
        if (task.associatedTutorial == this)
        {
            switch (eventType)
            {
                case TutorialTaskEventTypes.Complete:
                    OnTaskComplete();
                    break;
                case TutorialTaskEventTypes.Failed:
                    OnTaskFailed();
                    break;
            }
        }
    }

    protected virtual void OnEnable()
    {
        TutorialTaskEvent.Register(OnTutorialTaskEvent);
    }

    protected virtual void OnDisable()
    {
        TutorialTaskEvent.Unregister(OnTutorialTaskEvent);
    }
}
