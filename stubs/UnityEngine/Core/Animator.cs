// Stand-in for UnityEngine.Animator: keeps parameters; a view's "triggerEvents" names the animation events a trigger leads to,
// "enableEvents" those at the end of the default state's animation, which plays each time the Animator is switched on.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        /// <summary>Stand-in: trigger name -> methods sent (SendMessage) to this GameObject on the frame after SetTrigger.</summary>
        public Dictionary<string, List<string>> triggerEvents = new Dictionary<string, List<string>>();
        /// <summary>Stand-in: methods sent to this GameObject on the frame after the Animator is switched on.</summary>
        public List<string> enableEvents = new List<string>();
        bool switchedOn;
        public RuntimeAnimatorController runtimeAnimatorController;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        /// <summary>Stand-in: the last state passed to Play.</summary>
        public string CurrentState;

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (triggerEvents != null && triggerEvents.TryGetValue(name, out List<string> methods) && methods != null)
                SendNextFrame(methods, () => parameters[name] = false);
        }
        /// <summary>Called by the engine loop when the object's activity or the enabled flag changes.</summary>
        internal void Switched()
        {
            bool on = isActiveAndEnabled;
            if (on && !switchedOn && enableEvents != null) SendNextFrame(enableEvents, () => { });
            switchedOn = on;
        }
        void SendNextFrame(List<string> methods, System.Action before)
        {
            string[] ms = methods.ToArray();
            EngineLoop.RunNextFrame(() =>
            {
                if (!Alive(this) || !isActiveAndEnabled) return;
                before();
                foreach (string m in ms) gameObject.SendMessage(m, null, SendMessageOptions.RequireReceiver);
            });
        }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
        public void Play(string stateName) { CurrentState = stateName; }
        public void Play(string stateName, int layer) { CurrentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
    }
}
