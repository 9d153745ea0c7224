/*
 * Holds a reference to the Text element for a section's title.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class PhotoQuestSceneScrollViewNodesHeaderController : MonoBehaviour
    {
        public Text SectionTitleText;
    }
}
