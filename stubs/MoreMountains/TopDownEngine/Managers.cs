// Stand-in for MoreMountains.TopDownEngine's managers and events: LevelManager (starts its
// initialization coroutine on Start, holds the players, freezes/unfreezes and pauses them),
// GameManager (Pause/UnPause with the time scale and the Paused flag), InputManager (movement
// values an input source sets), GUIManager (HUD on/off), LayerManager (masks from layer names),
// CinemachineCameraController (follows the target character through its virtual camera),
// DialogueBox (text, colours and fades held as data), TopDownEngineEvent and MMCameraEvent.
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.TopDownEngine
{
    public enum TopDownEngineEventTypes { LevelStart, Pause, UnPause, PlayerDeath }

    public partial struct TopDownEngineEvent
    {
        public TopDownEngineEventTypes EventType;
        public Character OriginCharacter;

        public static void Trigger(TopDownEngineEventTypes eventType, Character originCharacter = null) =>
            MMEventManager.TriggerEvent(new TopDownEngineEvent { EventType = eventType, OriginCharacter = originCharacter });
    }

    public enum MMCameraEventTypes { SetTargetCharacter, SetConfiner, StartFollowing }

    public partial struct MMCameraEvent
    {
        public MMCameraEventTypes EventType;
        public Character TargetCharacter;
        public Collider Bounds;
        public Collider2D Bounds2D;

        public static void Trigger(MMCameraEventTypes eventType, Character targetCharacter = null, Collider bounds = null, Collider2D bounds2D = null) =>
            MMEventManager.TriggerEvent(new MMCameraEvent { EventType = eventType, TargetCharacter = targetCharacter, Bounds = bounds, Bounds2D = bounds2D });
    }

    public static partial class LayerManager
    {
        static LayerMask Mask(string layerName)
        {
            int layer = LayerMask.NameToLayer(layerName);
            return layer < 0 ? 0 : 1 << layer;
        }

        public static LayerMask ObstaclesLayerMask => Mask("Obstacles");
        public static LayerMask EnemiesLayerMask => Mask("Enemies");
        public static LayerMask ProjectileLayerMask => Mask("Projectiles");
    }

    public partial class LevelManager : MMSingleton<LevelManager>
    {
        public Transform InitialSpawnPoint;
        public List<Character> SceneCharacters = new List<Character>();
        public float SpawnDelay;
        public bool UseLevelBounds = true;
        public Collider BoundsCollider;
        public float IntroFadeDuration = 1f;
        public MMTweenType FadeCurve = new MMTweenType(MMTween.MMTweenCurve.EaseInCubic);
        public int FaderID;

        [System.NonSerialized] public List<Character> Players = new List<Character>();

        [System.NonSerialized] protected Collider _collider;
        [System.NonSerialized] protected Collider2D _collider2D;
        [System.NonSerialized] protected Vector3 _initialSpawnPointPosition;

        protected override void Awake()
        {
            base.Awake();
            _collider = GetComponent<Collider>();
            _collider2D = GetComponent<Collider2D>();
        }

        protected virtual void Start() => StartCoroutine(InitializationCoroutine());

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        /// <summary>Waits the spawn delay, takes the scene characters as players and announces the level start.</summary>
        protected virtual IEnumerator InitializationCoroutine()
        {
            if (SpawnDelay > 0f) yield return MMCoroutine.WaitFor(SpawnDelay);
            // Players here are only the scene characters. The engine's LevelManager also spawns
            // its player prefabs at the initial spawn point.
            Players = new List<Character>(SceneCharacters);
            BoundsCollider = _collider;
            // Only the LevelStart event is sent here. The engine's LevelManager also starts a fade
            // using IntroFadeDuration, FadeCurve and FaderID, and sends the camera events that set
            // the target character and start following. Nothing in this stub makes the camera
            // follow a player on its own.
            TopDownEngineEvent.Trigger(TopDownEngineEventTypes.LevelStart, null);
        }

        public virtual void FreezeCharacters()
        {
            foreach (var player in Players) if (player != null) player.Freeze();
        }

        public virtual void UnFreezeCharacters()
        {
            foreach (var player in Players) if (player != null) player.UnFreeze();
        }

        /// <summary>Puts the players in the Paused condition while the game is paused, and back to Normal after.</summary>
        public virtual void ToggleCharacterPause()
        {
            bool paused = GameManager.HasInstance && GameManager.Instance.Paused;
            if (Players == null) return;
            foreach (var player in Players)
            {
                if (player == null || player.ConditionState == null) continue;
                if (paused) player.ConditionState.ChangeState(CharacterStates.CharacterConditions.Paused);
                else if (player.ConditionState.CurrentState == CharacterStates.CharacterConditions.Paused)
                    player.ConditionState.ChangeState(CharacterStates.CharacterConditions.Normal);
            }
        }
    }

    public enum PauseMethods { PauseMenu, NoPauseMenu }

    public partial class GameManager : MMPersistentSingleton<GameManager>
    {
        public bool Paused { get; protected set; }

        [System.NonSerialized] float _timeScaleBeforePause = 1f;

        /// <summary>Pauses (time scale 0, players paused, Pause event), or unpauses when already paused and allowed to.</summary>
        public virtual void Pause(PauseMethods pauseMethod = PauseMethods.PauseMenu, bool unpauseIfPaused = true)
        {
            // The pauseMethod argument is only passed on to UnPause and otherwise ignored here. In
            // the engine, PauseMenu also opens the pause screen through the GUIManager.
            if (Paused)
            {
                if (unpauseIfPaused) UnPause(pauseMethod);
                return;
            }
            _timeScaleBeforePause = Time.timeScale;
            Time.timeScale = 0f;
            Paused = true;
            if (LevelManager.HasInstance) LevelManager.Instance.ToggleCharacterPause();
            TopDownEngineEvent.Trigger(TopDownEngineEventTypes.Pause, null);
        }

        public virtual void UnPause(PauseMethods pauseMethod = PauseMethods.PauseMenu)
        {
            if (!Paused) return;
            Time.timeScale = _timeScaleBeforePause;
            Paused = false;
            if (LevelManager.HasInstance) LevelManager.Instance.ToggleCharacterPause();
            TopDownEngineEvent.Trigger(TopDownEngineEventTypes.UnPause, null);
        }
    }

    public partial class InputManager : MMSingleton<InputManager>
    {
        public string PlayerID = "Player1";

        [System.NonSerialized] protected Vector2 _primaryMovement;
        [System.NonSerialized] protected Vector2 _secondaryMovement;

        public Vector2 PrimaryMovement => _primaryMovement;
        public Vector2 SecondaryMovement => _secondaryMovement;

        public virtual void ResetInput()
        {
            _primaryMovement = Vector2.zero;
            _secondaryMovement = Vector2.zero;
        }
    }

    public partial class InputSystemManagerEventsBased : InputManager { }

    public partial class GUIManager : MMSingleton<GUIManager>
    {
        public GameObject HUD;

        public virtual void SetHUDActive(bool state)
        {
            if (HUD != null) HUD.SetActive(state);
        }
    }

    public partial class CinemachineCameraController : TopDownMonoBehaviour, MMEventListener<MMCameraEvent>
    {
        public bool FollowsPlayer = true;
        public bool FollowsAPlayer = true;
        public Character TargetCharacter;

        [System.NonSerialized] protected CinemachineCamera _virtualCamera;

        protected virtual void Awake() => _virtualCamera = GetComponent<CinemachineCamera>();

        protected virtual void OnEnable() => MMEventManager.AddListener(this);

        protected virtual void OnDisable() => MMEventManager.RemoveListener(this);

        public virtual void StartFollowing()
        {
            if (!FollowsAPlayer || TargetCharacter == null || _virtualCamera == null) return;
            FollowsPlayer = true;
            _virtualCamera.Follow = TargetCharacter.CameraTarget != null ? TargetCharacter.CameraTarget.transform : TargetCharacter.transform;
        }

        public virtual void StopFollowing()
        {
            FollowsPlayer = false;
            if (_virtualCamera != null) _virtualCamera.Follow = null;
        }

        public virtual void OnMMEvent(MMCameraEvent cameraEvent)
        {
            // Only SetTargetCharacter and StartFollowing are handled here, so SetConfiner and its
            // bounds are dropped. The engine's controller applies those bounds to the camera's
            // confiner.
            switch (cameraEvent.EventType)
            {
                case MMCameraEventTypes.SetTargetCharacter: TargetCharacter = cameraEvent.TargetCharacter; break;
                case MMCameraEventTypes.StartFollowing: StartFollowing(); break;
            }
        }
    }

    public partial class DialogueBox : TopDownMonoBehaviour
    {
        public CanvasGroup TextPanelCanvasGroup;
        public Text DialogueText;
        public Image TextPanel;
        public GameObject ButtonA;

        public virtual void ChangeText(string newText)
        {
            if (DialogueText != null) DialogueText.text = newText;
        }

        public virtual void ButtonActive(bool state)
        {
            if (ButtonA != null) ButtonA.SetActive(state);
        }

        public virtual void ChangeColor(Color backgroundColor, Color textColor)
        {
            if (TextPanel != null) TextPanel.color = backgroundColor;
            if (DialogueText != null) DialogueText.color = textColor;
        }

        /// <summary>Fades are applied at once.</summary>
        public virtual void FadeIn(float duration)
        {
            if (TextPanelCanvasGroup != null) TextPanelCanvasGroup.alpha = 1f;
        }

        public virtual void FadeOut(float duration)
        {
            if (TextPanelCanvasGroup != null) TextPanelCanvasGroup.alpha = 0f;
        }
    }
}
