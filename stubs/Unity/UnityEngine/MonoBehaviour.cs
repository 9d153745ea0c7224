// Stand-in for Unity's UnityEngine.MonoBehaviour: the base of the game's scripts. Its message methods (Awake, Start,
// Update, ...) are found by reflection; coroutines run on the player loop while the object is active.
using System.Collections;
using UnityStandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Runs the routine to its first yield at once; the rest follows on later frames.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (!IsAlive(this) || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(routine);
        }
    }
}
