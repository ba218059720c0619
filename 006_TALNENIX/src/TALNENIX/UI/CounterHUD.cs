/*
 * Displays one counter variable as text and a segmented gauge, reading the runtime copy rather
 * than the initial data. Start, and every later OnEnable, waits for the data library to
 * initialize; then Ready subscribes to value changes and draws, and OnDisable removes those
 * subscriptions. Counters whose asset name contains GoldFish take a separate path: their maximum
 * depends on the active dungeon scene or an open battle lobby page, and the dungeon use count is
 * subtracted from what they show.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.World;
using Welnoria;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    /// <summary>
    /// CounterHUD는 CounterVariable 데이터를 표시하는 UI 컴포넌트입니다.
    /// 원본 CounterVariable 데이터를 손상시키지 않기 위해 
    /// CloneDataObjectToRuntime을 사용하여 runtime 데이터 복제본을 생성합니다.
    /// </summary>
    public class CounterHUD : MonoBehaviour
    {
        [SerializeField]
        private DataLibrary dataLibrary;
        [SerializeField]
        private CounterVariable variable;
        [SerializeField]
        private Image icon;
        [SerializeField]
        private TMP_Text text;
        [SerializeField]
        private GaugeSegment[] gaugeSegments;

        private bool _isGoldFishCounter;
        private bool _started;

        // runtime 데이터는 복제본을 사용하며 lazy initialization 패턴을 적용합니다.
        protected CounterVariable RuntimeData
        {
            // Every read runs the lookup again and calls SetInitData on the result, so each access
            // costs a library search, and the first access with no registered copy creates one.
            get
            {
                // A missing library or variable yields null instead of a copy.
                if (dataLibrary == null)
                    return null;

                if (variable == null)
                    return null;

                // 원본 데이터 확인
                DataObject obj = variable.GetInitialDataObject();
                
                // Runtime 라이브러리에서 복제본 검색
                CounterVariable cloned = dataLibrary.GetRuntimeDataObjectByInitialGuid(obj.initialGuid) as CounterVariable;

                // Runtime 라이브러리에 등록된 복제본이 없을 때 새로 복제하여 할당
                if (cloned == null)
                    cloned = dataLibrary.CloneDataObjectToRuntime(obj) as CounterVariable;

                // runtime data의 초기 데이터 보정(런타임 라이브러리에 등록된 복사본의 경우 초기화 데이터 설정이 누락될 수 있기 때문)
                cloned.SetInitData(obj);

                return cloned;
            }
        }

        private void Awake()
        {
            // The name is read only once here, so the GoldFish path is fixed for the object's
            // lifetime; variable must be assigned before Awake.
            _isGoldFishCounter = variable.name.Contains("GoldFish");
        }

        protected virtual void Start()
        {
            _started = true;
            ReadyOnceInitialized();
        }

        private void OnEnable()
        {
            // The first enable is handled by Start; later enables restore what OnDisable removed.
            if (_started)
                ReadyOnceInitialized();
        }

        private void ReadyOnceInitialized()
        {
            // If the library is not ready yet, Ready runs from its OnDataInitialized event
            // instead, and OnDisable removes that handler again.
            if (dataLibrary.IsInitialized == true)
            {
                Ready();
            }
            else
            {
                dataLibrary.OnDataInitialized += Ready;
            }
        }

        protected virtual void OnDisable()
        {
            // 데이터 이벤트 구독 해제
            if (RuntimeData != null)
                RuntimeData.OnValueChanged -= OnValueChanged;

            // Removing Ready here also cancels a pending wait if the object is disabled before the
            // library finishes initializing.
            dataLibrary.OnDataInitialized -= Ready;

            // 화금이 미칠때는 DungeonUseCount도 구독 해제
            if (_isGoldFishCounter)
            {
                GoldFishPower.OnDungeonUseCountChanged -= OnGoldFishDungeonUseCountChanged;
                BattleLobbyPage.OnBattleLobbyPageShown -= UpdateGoldFishGauge;
            }
        }

        protected virtual void Ready()
        {
            if (RuntimeData != null)
                RuntimeData.OnValueChanged += OnValueChanged;

            if (icon != null)
            {
                DataObject obj = variable.GetInitialDataObject();
                icon.sprite = obj.icon;
            }

            // 화금이 미칠때는 DungeonUseCount도 구독
            if (_isGoldFishCounter)
            {
                GoldFishPower.OnDungeonUseCountChanged += OnGoldFishDungeonUseCountChanged;
                BattleLobbyPage.OnBattleLobbyPageShown += UpdateGoldFishGauge;
            }

            // Draws once right away so the HUD is correct before the first change event.
            UpdateUI(RuntimeData.Value);
        }

        protected virtual void OnValueChanged(int newValue)
        {
            UpdateUI(newValue);
        }

        /// <summary>
        /// 던전 사용 횟수가 변경되면 게이지를 갱신합니다.
        /// </summary>
        private void OnGoldFishDungeonUseCountChanged(int useCount)
        {
            UpdateGoldFishGauge();
        }

        /// <summary>
        /// GoldFish counters ignore the passed value and redraw from the runtime copy and the
        /// dungeon use count.
        /// </summary>
        private void UpdateUI(int value)
        {
            // 화금이 미칠 카운터는 특별하게 처리
            if (_isGoldFishCounter)
            {
                UpdateGoldFishGauge();
                return;
            }

            UpdateText(value);

            // 최대값 결정
            int currentMaxValue = GetCurrentMaxValue();
            UpdateGauge(value, currentMaxValue);
        }

        /// <summary>
        /// Worked example in a dungeon scene: if GetCurrentMaxValue returned 5, the value were 4
        /// and the use count 2, the remaining max is 3, so min(4, 3) lights 3 of 5 segments.
        /// Outside dungeon scenes the value is drawn against the max unchanged.
        /// </summary>
        private void UpdateGoldFishGauge()
        {
            int currentMax = GetCurrentMaxValue();
            int maxValue = RuntimeData != null ? RuntimeData.Value : 0;

            UpdateText(maxValue);

            string activeScene = SceneManager.GetActiveScene().name;
            // 던전씬에서는 현재가용한 사용량으로 계산해서 처리해줌.
            if (activeScene == SceneNavigatorKey.DUNGEON || activeScene == SceneNavigatorKey.INFINITY_DUNGEON)
            {
                // 던전을 진행하면 게이지도 차감되게 함.
                int remainMaxValue = currentMax - GoldFishPower.DungeonUseCount;
                int usableMinValue = Mathf.Min(maxValue, remainMaxValue);
                UpdateGauge(usableMinValue, currentMax);
            }
            else
            {
                UpdateGauge(maxValue, currentMax);
            }
        }

        /// <summary>
        /// For GoldFish counters the order is: dungeon scene limit, infinity dungeon limit, then
        /// the dungeon limit again while either battle lobby page is open. Otherwise, and for all
        /// other counters, the initial data's MaxValue is used, or 0 when none is set.
        /// </summary>
        private int GetCurrentMaxValue()
        {
            bool IsPageOpen(PageType pageType)
            {
                // A page counts as open only if it is registered, non-null and IsOpen.
                return MMSingleton<PageContainer>.Instance.Pages.TryGetValue(pageType, out var page) && page != null && page.IsOpen;
            }

            if (_isGoldFishCounter)
            {
                if (MMPersistentSingleton<SceneNavigator>.HasInstance)
                {
                    string activeScene = SceneManager.GetActiveScene().name;
                    if (activeScene == SceneNavigatorKey.DUNGEON)
                    {
                        return Constant.GoldFish.DUNGEON_USE_LIMIT;
                    }
                    else if (activeScene == SceneNavigatorKey.INFINITY_DUNGEON)
                    {
                        return Constant.GoldFish.INFINITY_DUNGEON_USE_LIMIT;
                    }
                }

                if (MMSingleton<PageContainer>.HasInstance)
                {
                    if (IsPageOpen(PageType.BattleLobbyPage) || IsPageOpen(PageType.BattleLobbyPage_DLC_1))
                    {
                        return Constant.GoldFish.DUNGEON_USE_LIMIT;
                    }
                }
            }

            CounterVariable obj = variable.GetInitialDataObject() as CounterVariable;
            if (!obj.HasMaxValue)
            {
                // 최대값이 설정되지 않은 경우
                return 0;
            }

            return obj.MaxValue;
        }

        private void UpdateText(int value)
        {
            if (text != null)
            {
                // Whether a max is shown comes from the initial data, not from GetCurrentMaxValue,
                // so a GoldFish limit appears only when the asset itself has a max.
                CounterVariable originalDataObj = variable.GetInitialDataObject() as CounterVariable;
                if (originalDataObj.HasMaxValue)
                {
                    int currentMaxValue = GetCurrentMaxValue();
                    // The value is clamped to the max, e.g. 7 against 5 shows 5/5.
                    int minValueCalc = Mathf.Min(value, currentMaxValue);

                    if (_isGoldFishCounter)
                    {
                        string activeScene = SceneManager.GetActiveScene().name;
                        // 던전씬에서는 현재가용한 사용량으로 계산해서 처리해줌.
                        if (activeScene == SceneNavigatorKey.DUNGEON || activeScene == SceneNavigatorKey.INFINITY_DUNGEON)
                        {
                            int dungeonUseCount = GoldFishPower.DungeonUseCount;
                            // 던전을 진행하면 게이지도 차감되게 함.
                            int remainMaxValue = currentMaxValue - dungeonUseCount;
                            // In dungeon scenes the shown count also drops by uses, e.g. value 5,
                            // max 5 and 2 uses gives 3/5.
                            minValueCalc = Mathf.Min(value, remainMaxValue);
                        }
                    }

                    text.text = $"{minValueCalc.ToString("N0")}/{currentMaxValue.ToString("N0")}";
                }
                else
                {
                    text.text = $"{value.ToString("N0")}";
                }
            }
        }

        /// <summary>
        /// Segment i is Available when i &lt; value, Insufficient when value &lt;= i &lt; max, and
        /// Unavailable from max on; null entries are skipped.
        /// </summary>
        private void UpdateGauge(int value, int maxValue)
        {
            if (gaugeSegments == null)
                return;

            // A negative max means every segment counts, while a max of 0, as returned when no max
            // is set, marks every segment Unavailable.
            int max = maxValue >= 0 ? maxValue : gaugeSegments.Length;

            for (int i = 0; i < gaugeSegments.Length; i++)
            {
                if (gaugeSegments[i] == null)
                    continue;

                if (i < max)
                {
                    if (i < value)
                    {
                        gaugeSegments[i].SetState(GaugeSegment.State.Available);
                    }
                    else
                    {
                        gaugeSegments[i].SetState(GaugeSegment.State.Insufficient);
                    }
                }
                else
                {
                    gaugeSegments[i].SetState(GaugeSegment.State.Unavailable);
                }
            }
        }
    }
}
