using System;
using System.Text;

/// <summary>
/// Reads a 16-bit PCM RIFF/WAVE file from its bytes: the number of frames, the rate and the first
/// channel as floats in -1..1.
/// </summary>
public class WAV
{
    public float[] LeftChannel { get; private set; }
    public int SampleCount { get; private set; }
    public int Frequency { get; private set; }

    public WAV(byte[] wav)
    {
        int channels = 1;
        // Chunks follow the 12-byte RIFF header, each an id, a size and the size's bytes padded to
        // an even count; "fmt " holds the layout and "data" the interleaved samples.
        for (int pos = 12; pos + 8 <= wav.Length; pos += 8 + ((BitConverter.ToInt32(wav, pos + 4) + 1) & ~1))
        {
            string id = Encoding.ASCII.GetString(wav, pos, 4);
            int size = BitConverter.ToInt32(wav, pos + 4);
            if (id == "fmt ")
            {
                channels = BitConverter.ToInt16(wav, pos + 10);
                Frequency = BitConverter.ToInt32(wav, pos + 12);
            }
            else if (id == "data")
            {
                size = Math.Min(size, wav.Length - pos - 8);
                SampleCount = size / (2 * channels);
                LeftChannel = new float[SampleCount];
                for (int i = 0; i < SampleCount; i++)
                {
                    LeftChannel[i] = BitConverter.ToInt16(wav, pos + 8 + i * 2 * channels) / 32768f;
                }
                return;
            }
        }
    }
}
