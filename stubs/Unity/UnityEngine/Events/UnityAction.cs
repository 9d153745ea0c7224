// Stand-in for Unity's UnityEngine.Events.UnityAction delegates: the callback shapes of UnityEvent and SceneManager.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
