// Engine stand-in: UnityEngine.Animator, AnimatorStateInfo and StateMachineBehaviour. The animator controllers
// (states, transitions, the behaviours on each state) are Unity assets that are not here: the Animator keeps the
// state last played and the parameters set, and nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string name;

        internal AnimatorStateInfo(string name)
        {
            this.name = name;
        }

        public bool IsName(string name)
        {
            return this.name == name;
        }
    }

    /// <summary>A script on an animator state (a ScriptableObject in Unity), called as the state is entered and updated.</summary>
    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        // Bool parameters and triggers (a trigger reads as a bool that stays set until reset).
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private string state = "";

        public void Play(string stateName)
        {
            state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        /// <summary>Sets a trigger; with no transitions here to consume it, it stays set.</summary>
        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        /// <summary>Evaluates the animator at once; with nothing to animate, the state and parameters are already current.</summary>
        public void Update(float deltaTime)
        {
        }
    }
}
