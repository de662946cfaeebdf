// Engine stand-in: UnityEngine.Animator, AnimatorStateInfo and StateMachineBehaviour. The animator controllers
// (states, transitions, the behaviours on each state) are Unity assets that are not here: the Animator keeps the
// state last played and the parameters set, and nothing animates, except what a prefab description says a state's clip
// leaves done: colliders taken out of the way (a door's open clip).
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

        // Set in prefab descriptions: the colliders that the clips of the states in clearingStates turn off (the door
        // out of the way), and that any other state's clip turns back on.
        public Collider2D[] clipColliders = new Collider2D[0];
        public string[] clearingStates = new string[0];

        public void Play(string stateName)
        {
            state = stateName;
            foreach (Collider2D collider in clipColliders)
            {
                collider.enabled = System.Array.IndexOf(clearingStates, stateName) < 0;
            }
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
