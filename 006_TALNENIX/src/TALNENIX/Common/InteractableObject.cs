/*
 * Marks a 2D object the player can interact with. A prompt object is shown while a Character of
 * one of the listed types is inside its trigger and hidden when that character leaves. A pointer
 * click is passed on to OnInteract only while that prompt is shown. With no prompt object
 * assigned, the trigger events do nothing and every click reaches OnInteract, which also checks
 * that the GameManager is not paused.
 */
using System.Collections.Generic;
using TALNENIX.Manager;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TALNENIX.Common
{
    public class InteractableObject : MonoBehaviour, IPointerClickHandler
    {
        public List<Character.CharacterTypes> CharacterTypes;

        public InputActionTriggerObject InputActionTriggerObject;
        
        public bool Interactable
        {
            get { return MMPersistentSingleton<GameManager>.Instance.Paused==false; }
        }

        [SerializeField] private Collider2D clickBounds;
        
        #region Life Cycles

        protected virtual void Awake()
        {
            // The prompt starts hidden, so it appears only after a matching character enters the
            // trigger.
            if (InputActionTriggerObject != null)
            {
                InputActionTriggerObject.SetActive(false);
            }
            
            // Any Collider2D assigned in the Inspector is replaced here by the one on this
            // GameObject.
            clickBounds = GetComponent<Collider2D>();
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
            
        }

        #endregion

        public virtual void OnInteract()
        {
            if (!Interactable)
            {
                return;
            }
        }
        
        #region Trigger Events
        
        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            if (InputActionTriggerObject == null)
            {
                return;
            }

            Character character = collision?.gameObject?.GetComponent<Character>();
            if (character && CharacterTypes.Contains(character.CharacterType))
            {
                InputActionTriggerObject.SetActive(true);
            }
        }

        protected virtual void OnTriggerExit2D(Collider2D collision)
        {
            if (InputActionTriggerObject == null)
            {
                return;
            }
            
            Character character = collision?.gameObject?.GetComponent<Character>();
            if (character && CharacterTypes.Contains(character.CharacterType))
            {
                InputActionTriggerObject.SetActive(false);
            }
        }

        protected virtual void OnTouchInteract()
        {
            // With a prompt object, a click counts only while the trigger events have left it
            // active; without one, clicks are not filtered here.
            if (InputActionTriggerObject && !InputActionTriggerObject.IsActive) return;
            OnInteract();
        }

        #endregion

        public void OnPointerClick(PointerEventData eventData)
        {
            OnTouchInteract();
        }
    }
}
