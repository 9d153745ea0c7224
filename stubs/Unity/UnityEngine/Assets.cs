// Stand-in for Unity's asset types UnityEngine.Sprite, AudioClip and RuntimeAnimatorController. Missing art is a
// blank placeholder: a parameterless instance of the type.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        Texture2D _texture;

        // Blank placeholder: a 100 x 100 pixel sprite, 100 pixels per unit, pivot at its centre.
        public Sprite()
        {
            rect = new Rect(0f, 0f, 100f, 100f);
            pivot = new Vector2(50f, 50f);
            pixelsPerUnit = 100f;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                _texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
                name = texture != null ? texture.name : string.Empty,
            };
        }

        public Texture2D texture
        {
            get
            {
                if (_texture == null)
                {
                    _texture = new Texture2D((int)rect.width, (int)rect.height) { name = name };
                }
                return _texture;
            }
        }

        public Rect rect { get; private set; }
        // In pixels from the rect's bottom-left corner.
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        // Local-space box of the sprite in world units.
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                var center = new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }
    }

    public class AudioClip : Object
    {
        float[] _data;

        // Blank placeholder: one second of silence, mono, 44.1 kHz.
        public AudioClip()
        {
            samples = 44100;
            channels = 1;
            frequency = 44100;
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) =>
            Create(name, lengthSamples, channels, frequency, stream);

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        float[] Data => _data ?? (_data = new float[samples * channels]);

        // Copies interleaved sample data starting at the sample offset; false when the offset is outside the clip.
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0 || offsetSamples > samples)
            {
                return false;
            }
            int start = offsetSamples * channels;
            Array.Copy(Data, start, data, 0, Math.Min(data.Length, Data.Length - start));
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0 || offsetSamples > samples)
            {
                return false;
            }
            int start = offsetSamples * channels;
            Array.Copy(data, 0, Data, start, Math.Min(data.Length, Data.Length - start));
            return true;
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }
}
