/*
 * Abstract base for interrupts; each subclass reports the AI logic state it maps to through
 * GetState.
 */
using UnityEngine;

namespace AI
{
    public abstract class InterruptBase
    {
        public abstract AiLogicState GetState();
    }
}
