// Stand-in for MoreMountains.Tools' AI (AIBrain, AIState, AITransition, AIAction, AIDecision) and
// TopDownEngine's AIActionShoot2D: an AIBrain holds states of actions and transitions;
// each frame, while active, it runs its current state's actions, then evaluates the transitions'
// decisions and moves to the state they name (calling exit and enter on the actions and decisions).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Tools
{
    [Serializable]
    public partial class AITransition
    {
        public AIDecision Decision;
        public string TrueState;
        public string FalseState;
    }

    [Serializable]
    public partial class AIState
    {
        public string StateName;
        public List<AIAction> Actions = new List<AIAction>();
        public List<AITransition> Transitions = new List<AITransition>();

        [NonSerialized] AIBrain _brain;

        internal void SetBrain(AIBrain brain) => _brain = brain;

        public virtual void EnterState()
        {
            foreach (var action in Actions) if (action != null) action.OnEnterState();
            foreach (var transition in Transitions) if (transition.Decision != null) transition.Decision.OnEnterState();
        }

        public virtual void ExitState()
        {
            foreach (var action in Actions) if (action != null) action.OnExitState();
            foreach (var transition in Transitions) if (transition.Decision != null) transition.Decision.OnExitState();
        }

        public virtual void PerformActions()
        {
            foreach (var action in Actions) if (action != null && action.isActiveAndEnabled) action.PerformAction();
        }

        /// <summary>Moves the brain to the first transition target that differs from an empty name.</summary>
        public virtual void EvaluateTransitions()
        {
            foreach (var transition in Transitions)
            {
                if (transition.Decision == null) continue;
                var next = transition.Decision.Decide() ? transition.TrueState : transition.FalseState;
                if (!string.IsNullOrEmpty(next))
                {
                    _brain.TransitionToState(next);
                    return;
                }
            }
        }
    }

    public partial class AIBrain : MonoBehaviour
    {
        public List<AIState> States = new List<AIState>();
        public bool BrainActive = true;
        public bool ResetBrainOnStart = true;
        public Transform Target;
        public GameObject Owner;

        public AIState CurrentState { get; protected set; }

        protected virtual void Awake()
        {
            foreach (var state in States) state.SetBrain(this);
            if (Owner == null) Owner = gameObject;
        }

        protected virtual void Start()
        {
            if (ResetBrainOnStart) ResetBrain();
        }

        protected virtual void Update()
        {
            if (!BrainActive || CurrentState == null || Time.timeScale == 0f) return;
            CurrentState.PerformActions();
            CurrentState.EvaluateTransitions();
        }

        public virtual void TransitionToState(string newStateName)
        {
            if (CurrentState == null || newStateName == CurrentState.StateName) return;
            var next = States.Find(s => s.StateName == newStateName);
            if (next == null) return;
            CurrentState.ExitState();
            CurrentState = next;
            CurrentState.EnterState();
        }

        /// <summary>Initializes every action and decision, then enters the first state.</summary>
        public virtual void ResetBrain()
        {
            foreach (var state in States)
            {
                state.SetBrain(this);
                foreach (var action in state.Actions) if (action != null) action.Initialization();
                foreach (var transition in state.Transitions) if (transition.Decision != null) transition.Decision.Initialization();
            }
            CurrentState?.ExitState();
            CurrentState = States.Count > 0 ? States[0] : null;
            CurrentState?.EnterState();
        }
    }

    public partial class AIAction : MonoBehaviour
    {
        public virtual bool ShouldInitialize => true;

        [NonSerialized] protected AIBrain _brain;

        protected virtual void Awake() => _brain = GetComponentInParent<AIBrain>();

        public virtual void Initialization()
        {
            if (_brain == null) _brain = GetComponentInParent<AIBrain>();
        }

        /// <summary>
        /// The body is empty in this stub; in the library PerformAction is abstract, so each action
        /// must supply its own.
        /// </summary>
        public virtual void PerformAction() { }

        public virtual void OnEnterState() { }

        public virtual void OnExitState() { }
    }

    public partial class AIDecision : MonoBehaviour
    {
        [NonSerialized] protected AIBrain _brain;

        protected virtual void Awake() => _brain = GetComponentInParent<AIBrain>();

        public virtual void Initialization()
        {
            if (_brain == null) _brain = GetComponentInParent<AIBrain>();
        }

        /// <summary>
        /// Gives false in this stub, so a decision that does not override it always sends the brain
        /// to FalseState; in the library Decide is abstract and each decision must supply it.
        /// </summary>
        public virtual bool Decide() => false;

        public virtual void OnEnterState() { }

        public virtual void OnExitState() { }
    }
}

namespace MoreMountains.TopDownEngine
{
    public partial class AIActionShoot2D : MoreMountains.Tools.AIAction
    {
        public CharacterHandleWeapon TargetHandleWeaponAbility;
    }
}
