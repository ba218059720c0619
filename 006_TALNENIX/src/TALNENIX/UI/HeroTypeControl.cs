/*
 * Lets the player cycle the active hero through a serialized hero collection with a tab input.
 * Entries that are not selectable, or that match the current hero, are skipped. OnEnable waits for
 * the CharacterManager singleton, records the current hero's index, then subscribes to a Subject.
 * Each signal on that Subject recomputes whether the control is shown. The village level loaded
 * event and each successful selection fire the signal. All subscriptions share one
 * CompositeDisposable, which is emptied on disable.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using System.Linq;
using Dradaria;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.InputSystem;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public class HeroTypeControl : MonoBehaviour
    {
        #region Fields
        private CanvasGroup _canvasGroup;
        private readonly CompositeDisposable _disposables = new();
        /// <summary>
        /// Carries no data; each OnNext reruns the visibility check in
        /// SetupReactiveCanvasGroupControl.
        /// </summary>
        private readonly Subject<Unit> _heroUpdateTrigger = new();

        [SerializeField] private HeroCollection heroSet;
        private HeroSO _selectedHero;
        private int _selectedHeroIndex;
        #endregion

        #region Properties
        public HeroCollection HeroSet => heroSet;
        #endregion

        #region Unity Methods
        private void Awake() => _canvasGroup = GetComponent<CanvasGroup>();

        /// <summary>
        /// Yields one frame at a time until the CharacterManager singleton exists, because every
        /// later step reads it.
        /// </summary>
        public async void OnEnable()
        {
            while (!MMSingleton<CharacterManager>.HasInstance)
                await UniTask.Yield();

            // Initialize with current hero
            _selectedHeroIndex = 0;
            var currentHeroType = MMSingleton<CharacterManager>.Instance.CurrentHero.Type;
            // FindIndex returns -1 when the current hero's type is not in the collection; both
            // cycling methods handle that negative index.
            _selectedHeroIndex = heroSet.heroes.ToList().FindIndex(x => x.type == currentHeroType);

            SetupReactiveCanvasGroupControl();

            // Added to _disposables so OnDisable drops it; each level load triggers a fresh
            // visibility check.
            VillageLevelManager.OnLoaded.Subscribe(_ => { _heroUpdateTrigger.OnNext(Unit.Default); }).AddTo(_disposables);
        }

        /// <summary>
        /// Clear disposes the subscriptions but keeps the container usable, so the next OnEnable
        /// can subscribe again.
        /// </summary>
        public void OnDisable() => _disposables.Clear();
        #endregion

        #region Input Handling

        public void OnTabButtonClick(InputAction.CallbackContext context)
        {
            // Ignores the input while the current hero's actor is dead.
            if (MMSingleton<CharacterManager>.HasInstance
                && MMSingleton<CharacterManager>.Instance.CurrentHero.Actor != null
                && MMSingleton<CharacterManager>.Instance.CurrentHero.Actor.ConditionState.CurrentState ==
                MoreMountains.TopDownEngine.CharacterStates.CharacterConditions.Dead)
                return;

            var input = context.ReadValue<float>();
            D.Log($"OnTabButtonClick: {input}");

            // Any value above -0.131 counts as forward, so 0 and 1 go to the next hero and -1 goes
            // to the previous one.
            if (input > -0.131f)
                SelectNextHero();
            else
                SelectPreviousHero();
        }

        #endregion

        #region Hero Selection Logic

        private bool IsHeroValid(HeroSO hero)
        {
            if (hero == null) return false;
            if (!MMSingleton<CharacterManager>.HasInstance) return false;

            // Excluding the current type means cycling never reselects the active hero.
            return hero.validToSelect &&
                   MMSingleton<CharacterManager>.Instance.CheckIsValidHero(hero.type) &&
                   hero.type != MMSingleton<CharacterManager>.Instance.CurrentHero.Type;
        }

        private bool HasValidHeroToSelect()
        {
            if (!MMSingleton<CharacterManager>.HasInstance) return false;

            var currentHeroType = MMSingleton<CharacterManager>.Instance.CurrentHero.Type;
            return heroSet.heroes.Any(hero => hero.type != currentHeroType && IsHeroValid(hero));
        }

        private void SetupReactiveCanvasGroupControl()
        {
            _heroUpdateTrigger.Select(_ => HasValidHeroToSelect())
                .Subscribe(hasValidHero =>
                {
                    // Check if this MonoBehaviour is still alive
                    if (this == null || _canvasGroup == null) return;

                    _canvasGroup.interactable = hasValidHero;
                    // An alpha of 0 hides the control, and interactable false stops it taking
                    // input.
                    _canvasGroup.alpha = hasValidHero ? 1 : 0;
                    D.Log($"CanvasGroup interactable updated: {hasValidHero}");
                })
                .AddTo(_disposables);

            // Fires once right away so visibility is correct before any level load event.
            _heroUpdateTrigger.OnNext(Unit.Default);
        }

        /// <summary>
        /// Cycles to the next valid hero
        /// </summary>
        public void SelectNextHero()
        {
            // With index -1 and three heroes, the start is 2, so indices 0, 1 and 2 are each
            // checked once. If no entry is valid, the index ends back at its starting value.
            var startingIndex = _selectedHeroIndex < 0 ? heroSet.heroes.Length - 1 : _selectedHeroIndex;

            do
            {
                _selectedHeroIndex++;

                // Wrap around to beginning
                if (_selectedHeroIndex >= heroSet.heroes.Length)
                    _selectedHeroIndex = 0;

                // Found valid hero
                if (IsHeroValid(heroSet.heroes[_selectedHeroIndex]))
                {
                    SelectHero(heroSet.heroes[_selectedHeroIndex]);
                    return;
                }
            }
            while (_selectedHeroIndex != startingIndex);
        }

        /// <summary>
        /// Cycles to the previous valid hero
        /// </summary>
        public void SelectPreviousHero()
        {
            // With index -1 and three heroes, the start is 0: the first decrement wraps to 2, and
            // the loop checks 2, 1 and 0.
            var startingIndex = _selectedHeroIndex < 0 ? 0 : _selectedHeroIndex;

            do
            {
                _selectedHeroIndex--;

                // Wrap around to end
                if (_selectedHeroIndex < 0)
                    _selectedHeroIndex = heroSet.heroes.Length - 1;

                // Found valid hero
                if (IsHeroValid(heroSet.heroes[_selectedHeroIndex]))
                {
                    SelectHero(heroSet.heroes[_selectedHeroIndex]);
                    return;
                }
            }
            while (_selectedHeroIndex != startingIndex);
        }

        /// <summary>
        /// Selects and activates the specified hero
        /// </summary>
        /// <param name="hero">The hero to select and activate</param>
        private void SelectHero(HeroSO hero)
        {
            if (!IsHeroValid(hero))
                return;

            if (!MMSingleton<CharacterManager>.HasInstance)
                return;

            // Captured before switching so the new hero can be moved to where the old one stood;
            // selecting, starting and moving happen in that order.
            var currentPos = MMSingleton<CharacterManager>.Instance.CurrentHeroPosition;
            MMSingleton<CharacterManager>.Instance.SelectHero(hero.type);
            MMSingleton<CharacterManager>.Instance.StartHero();
            MMSingleton<CharacterManager>.Instance.MoveHero(currentPos);

            _selectedHero = hero;
            // The current hero changed, so the set of valid choices must be re-evaluated.
            _heroUpdateTrigger.OnNext(Unit.Default);

        }
        #endregion

    }
}
