// Stand-in for Easy Save 2's ES2AutoSaveManager component (the scene object of its visual auto-save
// feature). The game does not use auto-save; ES2Init registers a serializer for the component.
using UnityEngine;

public class ES2AutoSaveManager : MonoBehaviour
{
}
