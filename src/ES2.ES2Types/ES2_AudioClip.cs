/*
 * Converts a Unity AudioClip to and from the save stream. Write emits a field count, the clip's
 * name, sample count, channel count and frequency, then every sample as a float array. Read
 * consumes that same sequence in the same order and builds a new clip from it.
 */
using UnityEngine;
using System.ComponentModel; // EditorBrowsableState

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type
{
	public ES2_AudioClip() : base(typeof(AudioClip)){key = 25;}
	
	public override void Write(object data, ES2Writer writer)
	{
		AudioClip values = (AudioClip)data;
		
		writer.writer.Write((byte)5); // data length
		
		// The buffer needs one float per sample per channel. For example, a 2-channel clip with
		// 1000 samples needs 2000 floats, and GetData fills them from offset 0.
		float[] audioData = new float[values.samples * values.channels];
		values.GetData(audioData, 0);

		writer.writer.Write(values.name);
		writer.writer.Write(values.samples);
		writer.writer.Write(values.channels);
		writer.writer.Write(values.frequency);

		writer.Write(audioData);
	}
	
	public override object Read(ES2Reader reader)
	{
        AudioClip result = null;
		
		string name = string.Empty;  
		int samples = 0;
		int channels = 0;
		int frequency = 0;
        
        // The leading byte says how many fields follow. With the 5 that Write emits, the loop runs
        // cases 0 to 4 and builds the clip on the last one. A smaller count leaves result null. A
        // larger count returns at the default case and leaves the later bytes unread.
        var byteLength = reader.reader.ReadByte();
        for (int i = 0; i < byteLength; i++)
        {
            switch (i)
            {
                case 0: name = reader.reader.ReadString(); break;
                case 1: samples = reader.reader.ReadInt32(); break;
                case 2: channels = reader.reader.ReadInt32(); break;
                case 3: frequency = reader.reader.ReadInt32(); break;
                case 4:
                    result = AudioClip.Create(name, samples, channels, frequency, false, false);
                    result.SetData(reader.ReadArray<float>(new ES2_float()), 0);
                    break;
                default: return result;
            }
        }
		
		return result;   
	}
}
