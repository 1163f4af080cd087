/*
 * Decodes MP3 bytes with NAudio into PCM and wraps them as WAV bytes, then builds a Unity
 * AudioClip from the sample data of a WAV object.
 */
using System;
using System.IO;
using UnityEngine;
using NAudio.Wave;

public static class NAudioPlayer
{
    public static AudioClip FromMp3Data(byte[] data)
    {
        // Load the data into a stream
        MemoryStream mp3Stream = new MemoryStream(data);
        // Actually convert the data
        Mp3FileReader mp3Audio = new Mp3FileReader(mp3Stream);
        // Convert to WAV data
        WaveStream waveStream = WaveFormatConversionStream.CreatePcmStream(mp3Audio);

        WAV wav = new WAV(AudioMemStream(waveStream).ToArray());
        waveStream.Dispose();
        mp3Audio.Dispose();
        mp3Stream.Dispose();

        // The clip is created with one channel and no streaming, so only LeftChannel is written
        // into it.
        AudioClip audioClip = AudioClip.Create("testSound", wav.SampleCount, 1, wav.Frequency, false);
        audioClip.SetData(wav.LeftChannel, 0);
        return audioClip;
    }

    
    /// <summary>
    /// The whole PCM stream is read into a single buffer after rewinding to position 0, then
    /// written out with a WAV header.
    /// </summary>
    private static MemoryStream AudioMemStream(WaveStream waveStream)
    {
        MemoryStream outputStream = new MemoryStream();
        using (WaveFileWriter waveFileWriter = new WaveFileWriter(outputStream, waveStream.WaveFormat)) 
        {
            byte[] bytes = new byte[waveStream.Length];
            waveStream.Position = 0;
            waveStream.Read(bytes, 0, Convert.ToInt32(waveStream.Length));
            waveFileWriter.Write(bytes, 0, bytes.Length);
            waveFileWriter.Flush();
        }
        return outputStream;
    }
}
