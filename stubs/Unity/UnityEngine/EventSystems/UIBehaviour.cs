// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour: the base of every uGUI component.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        // A UI component takes part in events and layout only while it is enabled on an active object.
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
