using UnityStandIn;

namespace Telrinia.Example
{
    /// <summary>
    /// What the animator controller files held that the scripts wait on: the state a state moves on to when it has
    /// played, and the animation events at its end (sent to the scripts on the animator's object). A trigger enters
    /// the state of its own name.
    /// </summary>
    public static class AnimatorTable
    {
        public static void Define()
        {
            // The god's image: sliding in with its sound, then out again. Its clips call GodImageController on the
            // image, which the overlay's prefab linked to the overlay canvas holding the image.
            AnimatorStates.Define("Enter", null, "GodSlideAnimation", "FinishEnterAnimation");
            AnimatorStates.Define("Bye", null, "FinishByeAnimation");
            AnimatorStates.DefineReceiver<GodImageController>(controller =>
                controller.GodImageOverlay = controller.transform.parent.gameObject);
            // The gacha button: pushed down with its two sounds, then held at its end pose until the draw is over.
            AnimatorStates.Define("Push", "PushEnd", "PlaySESoundAnimationEvent", "PlaySE2SoundAnimationEvent");
        }
    }
}
