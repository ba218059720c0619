using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using Welnoria;
using Dradaria;
using Dradaria.Network;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.Manager{

    /// <summary>
    /// A persistent singleton used to manage, register and play tutorials
    /// </summary>
    public class TutorialManager:MMPersistentSingleton<TutorialManager>
    {
        /// <summary>
        /// The list is static, so registrations outlive scene changes. It is kept sorted by
        /// tutorialOrder from highest to lowest.
        /// </summary>
        public static List<Tutorial> registeredTutorials;
        public static bool updatePermitted = true;
        
        public DataLibrary dataLibrary;
        
        public Tutorial currentTutorial;
        
        // State of execution
        // To know what tutorial is being executed
        public bool isTutorialRunning = false;

        //Is the tutorial skipped for the first time?
        public bool isSkip = false;

        /// <summary>
        /// Starts the currently assigned tutorial
        /// Should be used instead of Call tutorial directly
        /// To keep track of the player's action
        /// </summary>
        private void StartCurrentTutorial()
        {
            // Guards keep a second tutorial from starting over one that is already running.
            if(isTutorialRunning) return;
            if(currentTutorial == null) return;
            
            // Open popups and pages are closed so that they cannot cover the tutorial panel.
            PopupManager.CloseAllPopup(PopupType.None);
            PageContainer.Instance.CloseAll(PageType.None);
            
            isTutorialRunning = true;
            TutorialPanel.Instance.gameObject.SetActive(true);

            currentTutorial.StartTutorial();
        }
        
        /// <summary>
        /// Polled every physics step, so the check runs at the fixed timestep rate.
        /// </summary>
        protected void FixedUpdate()
        {
            CheckTutorialToStart();
        }

        /// <summary>
        /// this checks whether the conditions for autoplaying a tutorial should be met, and if needed, starts a tutorial
        /// </summary>
        protected virtual void CheckTutorialToStart()
        {
            //only proceed if update is permitted
            if(!updatePermitted) return;
            
            // Hide tutorial panel if there are no tutorial running
            if (!isTutorialRunning)
            {
                // The panel is hidden on every poll while idle, even when updatePermitted is
                // false... no: only after the updatePermitted check passes.
                TutorialPanel.Instance.gameObject.SetActive(false);
            }
            
            // BugFix: Problem in TutorialFailed Case
            if (SceneNavigator.Instance.isSceneLoaded == false)
            {
                return;
            }
            // In the village, wait until its level manager has finished initializing before
            // starting a tutorial.
            if(SceneNavigator.Instance.IsVillage && LevelManager.HasInstance && !VillageLevelManager.Initialized)
            {
                return;
            }

            //if a tutorial is already running, check that it is still running
            if (isTutorialRunning){
                // A running flag with no current tutorial is treated as stale and is cleared on
                // this poll.
                if(currentTutorial == null){
                    isTutorialRunning = false;
                }
                return;
            }

            //if there are no enabled tutorials, we do nothing
            if(registeredTutorials == null) return;
            if(dataLibrary == null) return;
            if(!dataLibrary.IsInitialized ) return;
            
            //if we reach this point, we have active tutorials, one of which could autoplay...
            //we assign the first one that can (should) autoplay
            AssignFirstTutorialToExecute();

            //if we have one, and if we didn't already play it, it's time to start it
            if(currentTutorial != null){
                StartCurrentTutorial();
            }
        }

        /// <summary>
        /// When there are tutorials to play, assigns the first one that can autoplay as the current tutorial
        /// </summary>
        protected virtual void AssignFirstTutorialToExecute(){            
            // Because the list is sorted highest order first, the highest-order tutorial that can
            // autoplay wins. If none qualify, currentTutorial keeps its previous value.
            for (int i=0; i<registeredTutorials.Count; i++){
                var tutorial=registeredTutorials[i];
                if(tutorial==null) continue;
                if((tutorial.autoPlayTutorialAtInit)
                   &&(tutorial.IsValidToAutoPlay())){
                    currentTutorial = tutorial;
                    return;
                }    
            }
        }

        //
        //EVENT HANDLING
        //(Most of the following methods are automatic listeners to TutorialEvent events)
        //
        
        protected virtual void RegisterTutorial(Tutorial tutorial)
        {
            MMDebug.DebugLogTime("Register: "+tutorial.tutorialData.guid);
            
            if(registeredTutorials==null){
                registeredTutorials=new List<Tutorial>();
            }

            // 1. 최적화: 역순 루프로 안전하게 제거 (From End to Start)
            // 리스트 끝에서부터 순회하면, 하나를 지워도 뒤쪽 인덱스가 밀리지 않아 안전함.
            if (registeredTutorials.Count > 0)
            {
                // Destroyed or null entries are pruned before the new one is added.
                for (int i = registeredTutorials.Count - 1; i >= 0; i--)
                {
                    if (registeredTutorials[i] == null)
                    {
                        registeredTutorials.RemoveAt(i);
                    }
                }
            }

            // The same tutorial can be added more than once, since duplicates are not checked.
            registeredTutorials.Add(tutorial);

            // 2. 리스트에 2개 이상의 튜토리얼이 있을 때만 정렬 수행
            if (registeredTutorials.Count > 1)
            {
                // 3. 내림차순 정렬 (큰 숫자 먼저 실행)
                registeredTutorials = registeredTutorials
                    .OrderByDescending(e => e.tutorialOrder)
                    .ToList();
            }
        }
        
        /// <summary>
        /// Moves to the Village Scene.
        /// </summary>
        /// <returns></returns>
        private IEnumerator LoadVillageScene()
        {
            // Waits one frame end, then aborts if a scene load is already in progress. The game
            // stays paused until the village has finished loading.
            yield return new WaitForEndOfFrame();
            if (SceneNavigator.Instance.isSceneLoaded == false)
            {
                yield break;
            }
            GameManager.Instance.Pause();
            SceneNavigator.Instance.LoadScene(SceneNavigatorKey.VILLAGE, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
            while (!SceneNavigator.Instance.isSceneLoaded)
            {
                yield return null;
            }
            GameManager.Instance.UnPause();
        }

        //
        // When the tutorial state changes.
        //
        protected virtual void OnTutorialReady(Tutorial tutorial)
        {
            if (tutorial == null) return;
            RegisterTutorial(tutorial);
        }
        
        protected virtual void OnTutorialStart(Tutorial tutorial)
        {
            if (tutorial == null) return;
            isTutorialRunning = true;
        }
        
        protected virtual void OnTutorialComplete(Tutorial tutorial)
        {
            TutorialPanel.Instance.gameObject.SetActive(false);
            isTutorialRunning = false;
            // Completion is written to the runtime clone of the data, with the time taken from the
            // network clock.
            TutorialData tutorialData = tutorial.tutorialData.runtimeClone as TutorialData;
            tutorialData.isComplete = true;
            tutorialData.completeTime = NetworkService.Instance.NowUnixSecond;
            currentTutorial = null;
            tutorial.OnTutorialEnd?.Invoke();
        }
        
        protected virtual void OnTutorialFailed(Tutorial tutorial)
        {
            isTutorialRunning = false;
            currentTutorial = null;
        }
        
        /// <summary>
        /// Skip Tutorial
        /// If the Tutorial is Stuck, 
        /// it will only stop this tutorial for this time.
        /// </summary>
        private void OnTutorialSkip(Tutorial tutorial)
        {
            if (tutorial == null) return;
            // Skips for any tutorial other than the current one are ignored.
            if (currentTutorial != tutorial) return;
            
            // To detect Skip Case
            isSkip = true;
            
            TutorialPanel.Instance.gameObject.SetActive(false);

            isTutorialRunning = false;
            currentTutorial = null;
            // Skipping ends only this run and sends the player to the village; the tutorial is not
            // marked complete.
            StartCoroutine(LoadVillageScene());
        }
        
        /// <summary>
        /// Reacts when receiving events of the TutorialEvent type
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="tutorial"></param>
        protected virtual void OnTutorialEvent(TutorialEventTypes eventType,Tutorial tutorial)
        {
            switch (eventType)
            {
                case TutorialEventTypes.Ready: 
                    OnTutorialReady(tutorial);
                    break;
                
                case TutorialEventTypes.Start:
                    OnTutorialStart(tutorial);
                    break;
                
                case TutorialEventTypes.Complete:
                    OnTutorialComplete(tutorial);
                    break;
                
                case TutorialEventTypes.Failed:
                    OnTutorialFailed(tutorial);
                    break;
                
                case TutorialEventTypes.Skip:
                    OnTutorialSkip(tutorial);
                    break;
            }
        }

        /// <summary>
        /// Listens only while enabled, so no tutorial events are handled while the object is
        /// disabled.
        /// </summary>
        protected void OnEnable()
        {
            TutorialEvent.Register(OnTutorialEvent);
        }
        
        protected void OnDisable()
        {
            TutorialEvent.Unregister(OnTutorialEvent);
        }
    }
}
