/*
 * Declares no members, so it adds no behavior of its own to its GameObject.
 */
using UnityEngine;

namespace Telrinia
{
    public class MapSceneController : MonoBehaviour
    {
    }
}
