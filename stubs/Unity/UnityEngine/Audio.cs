// Stand-in for Unity's UnityEngine.AudioSource: keeps its clip and playing state on the player's clock; no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        float _startTime;
        bool _playing;

        // Every audio source of the game comes from a scene or prefab file, which holds its clip: until the code sets
        // one, that clip is a blank placeholder (as all missing art is).
        public AudioClip clip { get; set; } = new AudioClip();
        public bool loop { get; set; }

        // Playing from Play() until the clip has run its length (forever when looping).
        public bool isPlaying =>
            _playing && clip != null && Time.time >= _startTime && (loop || Time.time < _startTime + clip.length);

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            _playing = clip != null;
            _startTime = Time.time + delay;
        }

        public void Stop() => _playing = false;
    }
}
