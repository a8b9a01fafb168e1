// A stand-in of the Unity engine's MonoBehaviour: a script with coroutines and Invoke; the stand-in's
// Engine sends it Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable and OnDestroy.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [System.NonSerialized] internal bool awoken;
        [System.NonSerialized] internal bool started;
        [System.NonSerialized] internal bool enableSent;
        [System.NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        [System.NonSerialized] internal readonly List<KeyValuePair<string, double>> invokes = new List<KeyValuePair<string, double>>();

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("StartCoroutine: there is no method '" + methodName + "' to run");
                return null;
            }
            return StartCoroutine((IEnumerator)Engine.InvokeMethod(method, this, null), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine: nothing started, the game object '" + name + "' is not active");
                return null;
            }
            var coroutine = new Coroutine(this, routine, methodName);
            coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.routine == routine) c.done = true;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines)
                if (c.methodName == methodName) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<string, double>(methodName, Time.now + time));
        }
    }
}
