// A stand-in of the Unity engine's Coroutine: an IEnumerator stepped by the stand-in's Engine each frame,
// waiting on null (a frame), WaitForSeconds (game time), another coroutine or a nested IEnumerator.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done;

        int resumeFrame;
        double resumeTime;
        Coroutine waitingOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        internal bool Ready =>
            !done && Time.frames >= resumeFrame && Time.now + 1e-6 >= resumeTime && (waitingOn == null || waitingOn.done);

        /// <summary>Runs the routine up to its next yield.</summary>
        internal void Advance()
        {
            waitingOn = null;
            bool more = false;
            Engine.Call(() => more = routine.MoveNext());
            if (!more || owner.destroyed)
            {
                done = true;
                return;
            }
            object current = routine.Current;
            resumeFrame = Time.frames + 1;
            resumeTime = 0;
            if (current is WaitForSeconds wait) resumeTime = Time.now + wait.seconds;
            else if (current is Coroutine other) waitingOn = other;
            else if (current is IEnumerator nested) waitingOn = owner.StartCoroutine(nested);
        }
    }
}
