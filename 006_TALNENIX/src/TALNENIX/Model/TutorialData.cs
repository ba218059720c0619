/*
 * Saved state of one tutorial: its task objects, a completion flag, and start and completion times
 * that default to -1. LoadDTO restores only the flag and the times. TutorialTasks creates the task
 * list if it is missing and returns a new list of the wrapped objects on each access.
 */
using System.Collections.Generic;
using System.Linq;
using Welnoria;
using UnityEngine;

namespace TALNENIX.Model
{
    public class TutorialData : DataObject
    {
        [SerializeField] private List<TutorialTaskWrapper> tasks = new List<TutorialTaskWrapper>();
        
        public bool isComplete;
        public List<GameObject> TutorialTasks
        {
            get
            {
                tasks ??= new(); 
                
                return tasks.Select(t => t.task).ToList();
            }
        }
        
        public long startTime = -1;
        public long completeTime = -1;

        public virtual void LoadDTO(TutorialDTO dto)
        {
            isComplete = dto.IsComplete;
            startTime = dto.StartTime;
            completeTime = dto.CompleteTime;
        }
    }
    
    [System.Serializable]
    public sealed class TutorialTaskWrapper
    {
        [SerializeField] public GameObject task;
    }
}
