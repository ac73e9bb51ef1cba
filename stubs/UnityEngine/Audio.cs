// Stand-in for the Unity engine, not Unity itself: audio in memory at 44100 Hz, two channels. Each frame every source
// renders that frame's samples and hands them to its object's OnAudioFilterRead. The microphone and the speaker are
// device stand-ins: the WAV file that the setting MICROPHONE names is recorded, and the sum of every source's output
// is written to the WAV file that the setting SPEAKER names when the program ends.
using System;
using System.Collections.Generic;
using System.Linq;
using NAudio.Wave;

namespace UnityEngine {
	public enum FFTWindow { Hamming }

	public class AudioClip : Object {
		public int frequency, channels;
		internal float[] data;
		public int samples => data.Length / channels;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f, volume = 1f;
		bool playing;
		double position;
		readonly List<(AudioClip clip, double position)> shots = new List<(AudioClip, double)>();
		// The latest samples of each channel, before and after the filters.
		internal readonly float[][] played = { new float[Audio.History], new float[Audio.History] };
		internal readonly float[][] output = { new float[Audio.History], new float[Audio.History] };

		public bool isPlaying => playing || shots.Count > 0;
		public void Play() {
			position = 0;
			playing = clip != null;
		}
		public void PlayOneShot(AudioClip oneShot) => shots.Add((oneShot, 0));

		public void GetOutputData(float[] samples, int channel) =>
			Array.Copy(output[channel], Audio.History - samples.Length, samples, 0, samples.Length);

		// Magnitudes of the FFT of the latest 2 x samples played (before the filters), Hamming-windowed: bin i stands
		// for i x 22050 / samples Hz, and dividing by the window's sum makes a sine of amplitude A on a bin read A / 2.
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) {
			int n = 2 * samples.Length;
			double[] hamming = new FftSharp.Windows.Hamming().Create(n);
			double[] signal = new double[n];
			for (int i = 0; i < n; i++)
				signal[i] = played[channel][Audio.History - n + i] * hamming[i];
			var spectrum = FftSharp.FFT.Forward(signal);
			double sum = hamming.Sum();
			for (int i = 0; i < samples.Length; i++)
				samples[i] = (float)(spectrum[i].Magnitude / sum);
		}

		internal float[] Render(int frames) {
			var data = new float[frames * 2];
			if (playing)
				playing = Mix(data, clip, ref position, loop);
			for (int i = shots.Count - 1; i >= 0; i--) {
				var (shot, at) = shots[i];
				if (Mix(data, shot, ref at, false))
					shots[i] = (shot, at);
				else
					shots.RemoveAt(i);
			}
			Keep(played, data);
			if (isPlaying)
				foreach (var m in gameObject.components.OfType<MonoBehaviour>().Where(m => m.enabled).ToList())
					Engine.Send(m, "OnAudioFilterRead", data, 2);
			Keep(output, data);
			return data;
		}

		// Adds the clip from position at this source's pitch and volume; false once a clip that does not loop ends.
		bool Mix(float[] data, AudioClip from, ref double at, bool looping) {
			double step = pitch * from.frequency / Audio.Rate;
			for (int i = 0; i < data.Length; i += 2) {
				if (at < 0 || at >= from.samples) {
					if (!looping || from.samples == 0)
						return false;
					at = (at % from.samples + from.samples) % from.samples;
				}
				for (int c = 0; c < 2; c++)
					data[i + c] += from.data[(int)at * from.channels + Math.Min(c, from.channels - 1)] * volume;
				at += step;
			}
			return true;
		}

		static void Keep(float[][] history, float[] data) {
			int n = data.Length / 2;
			for (int c = 0; c < 2; c++) {
				Array.Copy(history[c], n, history[c], 0, Audio.History - n);
				for (int i = 0; i < n; i++)
					history[c][Audio.History - n + i] = data[2 * i + c];
			}
		}
	}

	public static class Microphone {
		internal static AudioClip clip;
		static float[] recording;
		static int recordingRate;
		static long recorded;
		static string File => Environment.GetEnvironmentVariable("MICROPHONE");

		public static string[] devices => string.IsNullOrEmpty(File) ? new string[0] : new[] { File };

		// A looping clip that records the file's first channel as the frames pass; silence when no file is set.
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) {
			clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
			recording = new float[0];
			recordingRate = frequency;
			if (!string.IsNullOrEmpty(File)) {
				using var reader = new WaveFileReader(File);
				var provider = reader.ToSampleProvider();
				var all = new float[reader.SampleCount * provider.WaveFormat.Channels];
				int read = provider.Read(all, 0, all.Length);
				recording = all.Take(read).Where((s, i) => i % provider.WaveFormat.Channels == 0).ToArray();
				recordingRate = provider.WaveFormat.SampleRate;
			}
			recorded = 0;
			Record(frequency / Engine.FramesPerSecond);
			return clip;
		}

		public static int GetPosition(string deviceName) => clip == null ? 0 : (int)(recorded % clip.samples);

		internal static void Record(int count) {
			if (clip == null)
				return;
			for (int i = 0; i < count; i++, recorded++) {
				long at = recorded * recordingRate / clip.frequency;
				clip.data[recorded % clip.samples] = at < recording.Length ? recording[at] : 0f;
			}
		}
	}

	static class Audio {
		internal const int Rate = 44100, History = 8192;
		internal static List<float> mix = new List<float>();

		internal static void Render() {
			var frame = new float[Rate / Engine.FramesPerSecond * 2];
			foreach (var source in Engine.Components<AudioSource>().Where(s => s.enabled)) {
				var data = source.Render(Rate / Engine.FramesPerSecond);
				for (int i = 0; i < frame.Length; i++)
					frame[i] += data[i];
			}
			if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SPEAKER")))
				mix.AddRange(frame);
		}
	}

	public static class Speaker {
		// Writes what the sources played to the file that SPEAKER names, as 16-bit stereo; a NaN sample is silence.
		public static void Write() {
			string file = Environment.GetEnvironmentVariable("SPEAKER");
			if (string.IsNullOrEmpty(file))
				return;
			using var writer = new WaveFileWriter(file, new WaveFormat(Audio.Rate, 16, 2));
			var pcm = Audio.mix.Select(s => (short)Math.Clamp((int)(s * 32767), short.MinValue, short.MaxValue)).ToArray();
			writer.WriteSamples(pcm, 0, pcm.Length);
		}
	}
}
