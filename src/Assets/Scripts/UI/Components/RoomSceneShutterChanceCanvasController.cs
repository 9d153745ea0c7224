/*
 * Holds the marker image that the photo canvas root moves over a shutter-chance target.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
	public class RoomSceneShutterChanceCanvasController : MonoBehaviour
	{
		[NotNull] public Image ShutterChanceImage;
	}
}
