/*
 * Timeline playable behaviour that, when its clip starts, finds a non-public instance method on
 * the target BossActor and runs it as an async boss action. HandlerKey is read as "Type.Method";
 * only the part after the last dot names the method, which must take one RequestAsyncBossAction
 * and return UniTask. Each run gets a new CancellationTokenSource, carried in a copy of Request,
 * and pausing cancels it. While the task is pending, ProcessFrame sends the timeline back to
 * ClipStart whenever it reaches ClipEnd, so the clip loops until the action succeeds; then the
 * playable is paused.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using TALNENIX.Model;
using TALNENIX.World;
using Cysharp.Threading.Tasks;
using Dradaria;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class BossAsyncActionBehavior : PlayableBehaviour
{
    public string HandlerKey;
    public bool InvokeEventsInEditMode = false;
    public BossActor TargetObject;
    public RequestAsyncBossAction Request;
    /// <summary>
    /// Timeline times copied from the clip; ProcessFrame compares them with the root playable's
    /// time.
    /// </summary>
    public double ClipStart;
    public double ClipEnd;

    /// <summary>
    /// Cached lookup, reused while HandlerKey is non-empty and not "none", so the reflection search
    /// runs only when nothing is cached yet.
    /// </summary>
    private MethodInfo _methodInfo = null;
    private UniTask _playingTask = default;
    private CancellationTokenSource _cancellationTokenSource;
    
    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        // Starts only on frame 0 or when time moves forward; evaluations with zero delta do not
        // launch the action.
        if (info.frameId == 0 || info.deltaTime > 0)
        {
            // An action that is still running is left alone and not restarted.
            if (_playingTask.Status is UniTaskStatus.Pending)
            {
                return;
            }
            
            StopTask();
            UpdateDelegates();

            if (_methodInfo is not null)
            {
                StopTask();
                _cancellationTokenSource = new CancellationTokenSource();
                // The new token source goes on a request built from Request, not on the serialized
                // Request.
                var request = new RequestAsyncBossAction(Request);
                request.CancellationTokenSource = _cancellationTokenSource;
                // The cast relies on GetInvocationInfo accepting only methods whose return type is
                // UniTask.
                _playingTask = (UniTask) _methodInfo.Invoke(TargetObject, new object[] { request });
            }
        }
    }
    
    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        StopTask();
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        var root = playable.GetGraph().GetRootPlayable(0);
        // A null source means nothing is running or StopTask already ran, so there is no task to
        // track.
        if (_cancellationTokenSource == null)
        {
            return;
        }

        if (_playingTask.Status == UniTaskStatus.Succeeded)
        {
            StopTask();
            
            playable.Pause();
        }
        else if (_playingTask.Status == UniTaskStatus.Pending && root.GetTime() >= ClipEnd)
        {
            // Example: with ClipStart 2.0 and ClipEnd 5.0, when time reaches 5.0 and the task is
            // still pending, it jumps back to 2.0.
            root.SetTime(ClipStart);
        }
    }
    
    private void UpdateDelegates()
    {
        var isEnabled = Application.isPlaying || InvokeEventsInEditMode;

        _methodInfo = GetInvocationInfo(isEnabled, HandlerKey, _methodInfo);
    }
    
    private MethodInfo GetInvocationInfo(bool isEnabled, string methodKey, MethodInfo currentInfo)
    {
        if (currentInfo != null && !string.IsNullOrEmpty(methodKey) && methodKey.ToLower() != "none")
        {
            return currentInfo;
        }

        BossActor targetBehaviour = null;
        string methodName = null;
        GetBehaviourAndMethod(isEnabled, methodKey, out targetBehaviour, out methodName);

        if (targetBehaviour != null)
        {
            var result = targetBehaviour.GetType()
                .GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(x => x.Name == methodName)
                .Where(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(RequestAsyncBossAction))
                .Where(x => x.ReturnType == typeof(UniTask))
                .FirstOrDefault();

            // The key is replaced by the bare method name, so "Boss.Slam" is stored as "Slam".
            HandlerKey = methodName;
            return result;
        }
        return null;
    }

    private void GetBehaviourAndMethod(bool isEnabled, string key, out BossActor targetBehaviour, out string methodName)
    {
        targetBehaviour = null;
        methodName = null;

        // Outside play mode nothing resolves unless InvokeEventsInEditMode is set.
        if (isEnabled == false || string.IsNullOrEmpty(key) || key.ToLower() == "none")
        {
            return;
        }

        if (string.IsNullOrEmpty(key) == false)
        {
            // For "Boss.Slam" this gives componentType "Boss" and methodName "Slam"; the type part
            // is only checked for being non-empty, and the target is TargetObject whatever it
            // says.
            int lastDotIndex = key.LastIndexOf('.');
            string componentType = key.Substring(0, lastDotIndex);
            methodName = key.Substring(lastDotIndex + 1, key.Length - (lastDotIndex + 1));
            if (string.IsNullOrEmpty(componentType) || string.IsNullOrEmpty(methodName))
            {
                throw new Exception("Unable to parse callback method: " + key);
            }

            targetBehaviour = null;
            if (TargetObject == null)
            {
                D.LogWarning("No target set for key " + key + ". Please assign TargetObject in the Timeline clip.");
                return;
            }
            targetBehaviour = TargetObject;
        }
    }
    
    /// <summary>
    /// Cancels, disposes and clears the source; ProcessFrame and OnBehaviourPlay read the null as
    /// nothing to stop.
    /// </summary>
    private void StopTask()
    {
        if (_cancellationTokenSource is not null)
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }
    }
}
