/*
 * Drives one slot-machine reel on an EnhancedScroller that this component also feeds as its data
 * delegate. StartSpin moves Idle to Spinning and pushes the scroll position forward every frame.
 * StopSpin moves Spinning to Stopping and eases toward the result cell, then returns to Idle.
 * SetSnapTime should come before StopSpin to set how long the ease lasts. The reel is 1000 cells
 * of 36 pixels that cycle through slotSymbols.
 */
using System.Collections;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class InfinityModeSlotMachineController : MonoBehaviour, IEnhancedScrollerDelegate
{
    // State Machine
    public enum SlotState { Idle, Spinning, Stopping }
    public SlotState CurrentState { get; private set; }
    
    [Tooltip("각 릴(Reel)을 제어할 EnhancedScroller")]
    public EnhancedScroller myScroller;
    
    [Tooltip("보여줄 슬롯 심볼 이미지들")]
    public List<Sprite> slotSymbols;
    
    [Tooltip("위에서 만든 CellView 프리팹")]
    public EnhancedScrollerCellView cellViewPrefab;

    [Tooltip("초당 스크롤되는 픽셀 속도")]
    public float spinSpeed = 2000f; 

    [Tooltip("멈출 때 걸리는 시간")]
    private float snapTime;

    private Coroutine spinCoroutine;

    void Start()
    {
        myScroller.Delegate = this;
    }

    // --- 상태 제어 API ---
    public void StartSpin()
    {
        if (CurrentState != SlotState.Idle) return;
        
        CurrentState = SlotState.Spinning;
        // Cancels any running coroutine so only one of them drives ScrollPosition.
        StopAllCoroutines();
        spinCoroutine = StartCoroutine(SpinCoroutine());
    }

    public void StopSpin(int resultIndex)
    {
        if (CurrentState != SlotState.Spinning) return;
        
        CurrentState = SlotState.Stopping;
        StopAllCoroutines();
        StartCoroutine(StopSpinCoroutine(resultIndex));
    }

    // --- 내부 로직 ---
    IEnumerator SpinCoroutine()
    {
        // Jumps forward by five seconds of travel before the per-frame loop starts, e.g. 2000 × 5
        // = 10000 pixels.
        myScroller.ScrollPosition += spinSpeed * 5f;
        
        while (CurrentState == SlotState.Spinning)
        {
            // Unscaled time keeps the reel moving while Time.timeScale is zero.
            myScroller.ScrollPosition += spinSpeed * Time.unscaledDeltaTime;
            yield return null;
        }
    }

    IEnumerator StopSpinCoroutine(int resultIndex)
    {
        // Example: with 5 symbols and resultIndex 1, CeilToInt(2.5) = 3, so data index (1+3)%5 = 4
        // is aligned to the scroller's leading edge.
        float targetPosition = myScroller.GetScrollPositionForDataIndex((resultIndex + Mathf.CeilToInt(slotSymbols.Count / 2f)) % slotSymbols.Count, EnhancedScroller.CellViewPositionEnum.Before);
        
        float startPosition = myScroller.ScrollPosition;
        float elapsedTime = 0f;

        while (elapsedTime < snapTime)
        {
            elapsedTime += Time.unscaledDeltaTime;
            float t = elapsedTime / snapTime;
            
            // Cubic ease-out: halfway through, t becomes 1 - 0.5³ = 0.875, so most of the travel
            // happens early.
            t = 1f - Mathf.Pow(1f - t, 3f); 
            
            myScroller.ScrollPosition = Mathf.Lerp(startPosition, targetPosition, t);
            yield return null;
        }

        // Lands exactly on the target; if snapTime is still 0, the loop is skipped and this jump
        // is the whole stop.
        myScroller.ScrollPosition = targetPosition;
        CurrentState = SlotState.Idle;
    }

    // Snap 애니메이션 속도를 설정하는 메서드
    public void SetSnapTime(int randomResult, bool isSkip = false)
    {
        // Skipping gives a 1-second snap; every other randomResult value gives 4 seconds.
        if (isSkip == true)
        {
            snapTime = 1f;
            
        }
        else if (randomResult < 8)
        {
            snapTime = 4f;
        }
        else if (randomResult < 40)
        {
            snapTime = 4f;
        }
        else
        {
            snapTime = 4f;
        }
    }

    // --- IEnhancedScrollerDelegate 구현 ---
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return 1000;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 36f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        InfinityModeSlotMachineView cellView = scroller.GetCellView(cellViewPrefab) as InfinityModeSlotMachineView;

        // slotSymbols must be non-empty; e.g. with 5 symbols, data index 12 shows symbol 2.
        int symbolIndex = dataIndex % slotSymbols.Count;
        cellView.SetData(slotSymbols[symbolIndex]);

        return cellView;
    }
}
