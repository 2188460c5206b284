// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    // No clips: the host gives each Animator rules "parameter == value -> state", and a state's
    // optional endMessage is sent to the Animator's object `length` seconds after it is entered.
    public class RuntimeAnimatorController : Object
    {
        internal class Rule
        {
            public int parameter;
            public bool value;
            public string state, endMessage;
            public float length;
        }

        internal List<Rule> rules = new List<Rule>();

        public RuntimeAnimatorController When(string parameter, bool value, string state, string endMessage = null, float length = .25f)
        {
            rules.Add(new Rule { parameter = Animator.StringToHash(parameter), value = value, state = state, endMessage = endMessage, length = length });
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string name) => this.name == name;
    }

    public class Animator : Behaviour
    {
        static Dictionary<string, int> hashes = new Dictionary<string, int>();
        public RuntimeAnimatorController runtimeAnimatorController;
        List<int> bools = new List<int>(), triggers = new List<int>();
        RuntimeAnimatorController.Rule current;
        float clock = -1; // time in the current state; -1 once its end has passed

        /// <summary>
        /// Ids here are small sequential numbers handed out in the order names are first asked for,
        /// so they differ between runs; Unity's hash of a given name is always the same.
        /// </summary>
        public static int StringToHash(string name)
        {
            if (!hashes.TryGetValue(name, out int h))
                hashes[name] = h = hashes.Count + 1;
            return h;
        }

        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.Contains(id) || triggers.Contains(id);
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        /// <summary>
        /// Always false here, because states switch at once; Unity reports true while a transition
        /// is blending.
        /// </summary>
        public bool IsInTransition(int layer) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { name = current?.state };

        public void SetBool(int id, bool value)
        {
            bools.Remove(id);
            if (value)
                bools.Add(id);
            Apply();
        }

        public void SetTrigger(int id)
        {
            if (!triggers.Contains(id))
                triggers.Add(id);
            Apply();
        }

        void Apply()
        {
            if (runtimeAnimatorController == null)
                return;
            foreach (var r in runtimeAnimatorController.rules)
                if (GetBool(r.parameter) == r.value && r.state != current?.state)
                {
                    triggers.Remove(r.parameter);
                    current = r;
                    clock = 0;
                    return;
                }
        }

        void Update()
        {
            if (clock < 0)
                return;
            clock += Time.deltaTime;
            if (clock >= current.length)
            {
                clock = -1;
                if (current.endMessage != null)
                    SendMessage(current.endMessage);
            }
        }
    }
}
