// Stand-in for Unity's MonoBehaviour (not the real engine): lifecycle state, coroutines, Invoke.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabled_state, started;
        internal Engine.Hooks hooks;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            routines.Add(co);
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in routines.ToArray()) if (co.root == routine) Engine.Finish(co);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) Engine.Finish(routine);
        }

        public void Invoke(string methodName, float time)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            Engine.invokes.Add(new Engine.InvokeCall { owner = this, method = m, due = Time.time + time });
        }
    }
}
