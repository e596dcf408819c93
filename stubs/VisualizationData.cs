// Stand-in for XNA's music visualization, which MonoGame DesktopGL lacks: VisualizationData and
// MediaPlayer.GetVisualizationData. It reads the audio of the song that MediaPlayer is playing (its .ogg,
// decoded with NVorbis) at MediaPlayer.PlayPosition and fills, as XNA did, Frequencies with 256 values
// from 0 to 1 on a logarithmic scale from 20 Hz to 20 kHz, and Samples with 256 samples from -1 to 1.
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Numerics;
using System.Reflection;
using MathNet.Numerics.IntegralTransforms;
using NVorbis;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// Stands in for XNA's visualization. GetVisualizationData takes the playing position as the
    /// last PlayPosition it saw plus the time since that value changed, capped at one second. It
    /// decodes the song's whole .ogg to mono once per path and keeps it in static fields. It copies
    /// 256 samples from that position, then runs a Hann-windowed 4096-point FFT centred on it. Each
    /// of the 256 log-spaced bands gets its strongest bin, and -60 to 0 dB maps to 0 to 1.
    /// </summary>
    public class VisualizationData
    {
        public const int Size = 256;

        internal readonly float[] FrequencyValues = new float[Size];
        internal readonly float[] SampleValues = new float[Size];

        public ReadOnlyCollection<float> Frequencies { get; }
        public ReadOnlyCollection<float> Samples { get; }

        public VisualizationData()
        {
            Frequencies = new ReadOnlyCollection<float>(FrequencyValues);
            Samples = new ReadOnlyCollection<float>(SampleValues);
        }
    }

    public static class MediaPlayerVisualization
    {
        private const int WindowSize = 4096;
        private const double MinFrequency = 20, MaxFrequency = 20000, DecibelRange = 60;

        // Song.FilePath, the song's .ogg, is internal in MonoGame.
        private static readonly PropertyInfo SongFilePath = typeof(Song).GetProperty("FilePath", BindingFlags.Instance | BindingFlags.NonPublic);

        // MonoGame's PlayPosition moves a second at a time; between its steps a clock runs on.
        private const double PositionStep = 1;
        private static readonly Stopwatch sinceStep = new Stopwatch();
        private static Song steppedSong;
        private static TimeSpan steppedPosition;

        private static string decodedPath;
        private static float[] decoded;
        private static int sampleRate;

        extension(MediaPlayer)
        {
            public static void GetVisualizationData(VisualizationData data)
            {
                Array.Clear(data.FrequencyValues);
                Array.Clear(data.SampleValues);
                Song song = MediaPlayer.Queue.ActiveSong;
                if (song == null || MediaPlayer.State != MediaState.Playing)
                {
                    sinceStep.Stop();
                    return;
                }
                if (song != steppedSong || MediaPlayer.PlayPosition != steppedPosition)
                {
                    steppedSong = song;
                    steppedPosition = MediaPlayer.PlayPosition;
                    sinceStep.Restart();
                }
                sinceStep.Start();

                Decode((string)SongFilePath.GetValue(song));
                int position = (int)((steppedPosition.TotalSeconds + Math.Min(sinceStep.Elapsed.TotalSeconds, PositionStep)) * sampleRate);
                for (int i = 0; i < VisualizationData.Size; i++)
                    data.SampleValues[i] = Math.Clamp(SampleAt(position + i), -1, 1);

                Complex[] spectrum = new Complex[WindowSize];
                for (int i = 0; i < WindowSize; i++)
                {
                    double hann = 0.5 - 0.5 * Math.Cos(2 * Math.PI * i / (WindowSize - 1));
                    spectrum[i] = SampleAt(position - WindowSize / 2 + i) * hann;
                }
                Fourier.Forward(spectrum, FourierOptions.Matlab);

                double binWidth = (double)sampleRate / WindowSize;
                for (int b = 0; b < VisualizationData.Size; b++)
                {
                    int first = Math.Max(1, (int)Math.Round(BinFrequency(b - 0.5) / binWidth));
                    int last = Math.Min(WindowSize / 2, Math.Max(first, (int)Math.Round(BinFrequency(b + 0.5) / binWidth)));
                    double magnitude = 0;
                    for (int k = first; k <= last; k++)
                        magnitude = Math.Max(magnitude, spectrum[k].Magnitude * 4 / WindowSize);
                    data.FrequencyValues[b] = (float)Math.Clamp(1 + 20 * Math.Log10(magnitude + 1e-12) / DecibelRange, 0, 1);
                }
            }
        }

        private static double BinFrequency(double bin)
        {
            return MinFrequency * Math.Pow(MaxFrequency / MinFrequency, bin / (VisualizationData.Size - 1));
        }

        private static float SampleAt(int index)
        {
            return index >= 0 && index < decoded.Length ? decoded[index] : 0;
        }

        // Decodes the song once, mixed down to mono.
        private static void Decode(string path)
        {
            if (path == decodedPath)
                return;
            using (VorbisReader reader = new VorbisReader(path))
            {
                int channels = reader.Channels;
                float[] interleaved = new float[reader.TotalSamples * channels];
                int read = 0, count;
                while ((count = reader.ReadSamples(interleaved, read, interleaved.Length - read)) > 0)
                    read += count;
                decoded = new float[read / channels];
                for (int i = 0; i < decoded.Length; i++)
                {
                    for (int c = 0; c < channels; c++)
                        decoded[i] += interleaved[i * channels + c];
                    decoded[i] /= channels;
                }
                sampleRate = reader.SampleRate;
            }
            decodedPath = path;
        }
    }
}
