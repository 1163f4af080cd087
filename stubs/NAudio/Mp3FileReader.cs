// Stand-in for NAudio's Mp3FileReader, which needs Windows' ACM codec: it decodes the whole MP3
// with the managed NLayer decoder into 16-bit PCM and serves that as a WaveStream.
using System;
using System.IO;
using NLayer;

namespace NAudio.Wave
{
    public class Mp3FileReader : RawSourceWaveStream
    {
        public Mp3FileReader(Stream inputStream) : this(new MpegFile(inputStream)) { }

        private Mp3FileReader(MpegFile mp3) : base(Decode(mp3), new WaveFormat(mp3.SampleRate, 16, mp3.Channels)) { }

        private static MemoryStream Decode(MpegFile mp3)
        {
            var pcm = new MemoryStream();
            var samples = new float[4096];
            int read;
            while ((read = mp3.ReadSamples(samples, 0, samples.Length)) > 0)
            {
                for (int i = 0; i < read; i++)
                {
                    short value = (short)Math.Round(Math.Max(-1f, Math.Min(1f, samples[i])) * short.MaxValue);
                    pcm.WriteByte((byte)value);
                    pcm.WriteByte((byte)(value >> 8));
                }
            }
            pcm.Position = 0;
            return pcm;
        }
    }
}
