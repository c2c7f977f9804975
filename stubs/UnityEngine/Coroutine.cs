// Stand-in for the Unity engine (not the engine itself): coroutines and what they yield.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>null and WaitForFixedUpdate resume next frame, WaitForSeconds after that much frame time,
    /// a yielded Coroutine when it has ended.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator routine;
        private readonly MonoBehaviour owner;
        private Coroutine waiter;
        private bool done;
        private bool waitsForOther;
        private int yieldFrame;
        private float resumeTime;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner)
        {
            this.routine = routine;
            this.owner = owner;
        }

        internal bool Ready => !waitsForOther && Player.frame > yieldFrame && Player.time >= resumeTime;

        internal void Step()
        {
            while (routine.MoveNext())
            {
                Coroutine other = routine.Current as Coroutine;
                if (other != null && other.done)
                {
                    continue;
                }
                waitsForOther = other != null;
                if (waitsForOther)
                {
                    other.waiter = this;
                }
                yieldFrame = Player.frame;
                WaitForSeconds seconds = routine.Current as WaitForSeconds;
                resumeTime = Player.time + (seconds != null ? seconds.seconds : 0f);
                return;
            }
            done = true;
            owner.coroutines.Remove(this);
            if (waiter != null && waiter.owner.coroutines.Contains(waiter))
            {
                waiter.waitsForOther = false;
                waiter.Step();
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
