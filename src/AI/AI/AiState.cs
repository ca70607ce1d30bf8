/*
 * Base class for the AI states: each holds a weight, the PlayerState it stands for and its
 * controller, and exposes hooks for entering, per-frame work and switching.
 */
using UnityEngine;
using System;

namespace AI
{
    /// <summary>
    /// Ai状态，在当前状态下评估接下来需要的状态(根据平面策略)
    /// </summary>
    public abstract class AiState : IComparable, IAiState
    {
        public int weight;
        public PlayerState playerState;
        protected AiController ac;
        public abstract bool CanNotChangeState();
        protected AiState() { }
        public virtual void OnStateEnter() { }
        public virtual void OnStatProceed() { }
        public virtual void ChangeState() { }
        /// <summary>
        /// Orders states by weight; obj must be an AiState, or the cast throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            return weight.CompareTo(((AiState)obj).weight);
        }
    }
}
