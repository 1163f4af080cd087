// Stand-in for NAudio's WaveFormatConversionStream, which needs Windows' ACM codec. The stand-in
// Mp3FileReader already gives PCM, so CreatePcmStream hands that stream on as it is.
namespace NAudio.Wave
{
    public static class WaveFormatConversionStream
    {
        public static WaveStream CreatePcmStream(WaveStream sourceStream)
        {
            return sourceStream;
        }
    }
}
