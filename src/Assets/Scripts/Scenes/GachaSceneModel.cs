/*
 * Empty model type that is created by GachaSceneController and holds no state.
 */
namespace Telrinia
{
    public class GachaSceneModel
    {
    }
}
