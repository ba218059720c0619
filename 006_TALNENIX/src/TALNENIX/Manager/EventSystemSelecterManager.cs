/*
 * Keeps an ordered list of default selecters and turns the UI event system's current selection
 * into debounced Selected and Deselected streams. Selecters join or leave through the Add and
 * Remove subjects. These ignore duplicates and missing entries, then raise the static OnAdd or
 * OnRemove. Every frame, Update checks the selected object: an active, interactable one is
 * published on Selected one frame later. Losing the selection starts a three-frame wait that a new
 * selection cancels.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TALNENIX.UI;
using Cysharp.Threading.Tasks;
using Dradaria;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TALNENIX.Manager
{
  public class EventSystemSelecterManager : MMPersistentSingleton<EventSystemSelecterManager>
  {
    /// <summary>
    /// List order is priority: an entry later in the list outranks earlier ones.
    /// </summary>
    [SerializeField]
    private List<EventSystemDefaultSelecter> list = new();
    private readonly ReactiveProperty<GameObject> _selected = new();
    private readonly Subject<Unit> _deselected = new();

    public ReactiveProperty<GameObject> Selected => _selected;
    public Subject<Unit> Deselected => _deselected;
    public GameObject CurrentSelected => EventSystem.current.currentSelectedGameObject;
    public int Count => list.Count;

    private readonly Subject<EventSystemDefaultSelecter> _addSubject = new();
    private readonly Subject<EventSystemDefaultSelecter> _removeSubject = new();
    private CancellationTokenSource _deselectDelayCts;

    public Subject<EventSystemDefaultSelecter> Add => _addSubject;
    public Subject<EventSystemDefaultSelecter> Remove => _removeSubject;

    protected override void Awake()
    {
      base.Awake();
      _addSubject.Subscribe(selecter =>
      {
        if (list.Contains(selecter))
        {
          return;
        }

        list.Add(selecter);
        OnAdd?.Invoke(selecter);
      }).AddTo(this);

      _removeSubject.Subscribe(selecter =>
      {
        if (!list.Contains(selecter))
        {
          return;
        }

        list.Remove(selecter);
        OnRemove?.Invoke(selecter);
      }).AddTo(this);
    }

    private void Update()
    {
      ValidateCurrentSelected(CurrentSelected);
    }

    // 더 높은(마지막) 우선순위의 selecter가 있는지 검사
    public bool HasHigherPriority(EventSystemDefaultSelecter selecter)
    {
      // Inactive or unlisted selecters report false. With a list of A, B, C, asking about A
      // returns true if B or C is active, has a valid selectable and sits on a different
      // GameObject than A.
      if (selecter == null || !selecter.gameObject.activeInHierarchy)
      {
        return false;
      }

      var currentIndex = list.IndexOf(selecter);
      if (currentIndex == -1)
      {
        return false;
      }

      // 현재 인덱스 이후(더 높은 우선순위)의 활성화된 selecter들이 있는지 확인
      for (int i = currentIndex + 1; i < list.Count; i++)
      {
        var higherSelecter = list[i];
        if (higherSelecter != null && higherSelecter.gameObject.activeInHierarchy &&
            higherSelecter.HasValidSelectable() && higherSelecter.gameObject != selecter.gameObject)
        {
          return true;
        }
      }

      return false;
    }

    public static Action<EventSystemDefaultSelecter> OnAdd;
    public static Action<EventSystemDefaultSelecter> OnRemove;

    public void Select(GameObject gameObject)
    {
      EventSystem.current.SetSelectedGameObject(gameObject);
    }

    private void SelectEvent(GameObject gameObject)
    {
      // _selected changes only after the one-frame delay, so this compares against the last
      // published object.
      if (_selected.Value == gameObject)
      {
        return;
      }

      // A pending deselect is cancelled, so a brief loss of focus followed by a new selection
      // never emits Deselected.
      if (_deselectDelayCts != null)
      {
        _deselectDelayCts.Cancel();
        _deselectDelayCts.Dispose();
        _deselectDelayCts = null;
      }

      EventSystem.current.SetSelectedGameObject(gameObject);
      UniTask.DelayFrame(0, PlayerLoopTiming.Update).ContinueWith(() =>
      {
        // Uses Unity's null check, so an object destroyed during the frame is not published.
        if (gameObject == null)
        {
          return;
        }

        _selected.OnNext(gameObject);
        D.Log($"{nameof(EventSystemSelecterManager)}: Select {gameObject?.name ?? "null"}");
      }).Forget();
    }

    private void DeselectEvent()
    {
      if (_selected.Value == null)
      {
        return;
      }


      EventSystem.current.SetSelectedGameObject(null);

      // A wait already running is left as is, so the three frames count from the first loss of
      // selection.
      if (_deselectDelayCts != null) return;
      _deselectDelayCts?.Dispose();
      _deselectDelayCts = new CancellationTokenSource();
      var cts = _deselectDelayCts.Token;
      WaitAndInvokeDeselectAsync(cts).Forget();
      return;
    }

    private async UniTaskVoid WaitAndInvokeDeselectAsync(CancellationToken token)
    {
      try
      {
        // Cancellation throws OperationCanceledException here, which the catch below absorbs.
        await UniTask.DelayFrame(3, PlayerLoopTiming.Update, token);

        if (token.IsCancellationRequested)
        {
          return;
        }

        // Anything selected in the meantime, by any path, aborts the deselect.
        if (CurrentSelected != null)
        {
          return;
        }

        _selected.OnNext(null);
        _deselected.OnNext(Unit.Default);

        D.Log($"{nameof(EventSystemSelecterManager)}: Deselect");
      }
      catch (OperationCanceledException)
      {
      }
      finally
      {
        // Clearing the field lets the next DeselectEvent start a new wait.
        _deselectDelayCts?.Dispose();
        _deselectDelayCts = null;
      }
    }

    private void ValidateCurrentSelected(GameObject gameObject)
    {
      // An object without a Selectable counts as selectable whenever it is active in the
      // hierarchy.
      var isSelectable = gameObject != null && gameObject.activeInHierarchy;
      if (isSelectable)
      {
        var selectable = gameObject.GetComponent<Selectable>();
        if (selectable != null)
        {
          isSelectable = selectable.interactable;
        }
      }

      if (isSelectable)
      {
        SelectEvent(gameObject);
      }
      else
      {
        DeselectEvent();
      }
    }
  }

}
