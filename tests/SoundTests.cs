using System;
using System.IO;
using System.Linq;
using NAudio.Wave;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu's music, singing into the microphone, and the tones and animation that follow the sound.
/// </summary>
public class SoundTests {
	// A WAV of the given sines (Hz, amplitude) for the microphone to hear, then silence.
	static void Microphone(float seconds, params (float hz, float amplitude)[] tones) {
		string file = Path.Combine(Path.GetTempPath(), "microphone-test.wav");
		using (var writer = new WaveFileWriter(file, WaveFormat.CreateIeeeFloatWaveFormat(44100, 1)))
			for (int i = 0; i < seconds * 44100; i++)
				writer.WriteSample(tones.Sum(t => t.amplitude * (float)Math.Sin(2 * Math.PI * t.hz * i / 44100)));
		Environment.SetEnvironmentVariable("MICROPHONE", file);
		Microphoner.threshold = Microphoner.origthreshold = 0.002f;
	}

	[Fact]
	public void MenuPlaysItsIntroThenLoops() {
		Engine.Boot(Stage.Menu, Stage.Level);
		var music = Play.Find<AudioSource>("Menu");
		Engine.Run(1.9f);
		Assert.True(music.isPlaying);
		Assert.Null(music.clip);
		Engine.Run(0.2f);
		Assert.Equal("loop", music.clip.name);
		Assert.True(music.loop);
		Engine.Run(10f);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void SingingGivesTheLoudestPeakAsPitch() {
		Microphone(2f, (440, 0.2f), (880, 0.1f));
		Play.Start(FreqOriginScript.SINGCONTROL);
		Engine.Run(0.5f);
		var microphoner = Play.Find<Microphoner>("Microphoner");
		Assert.Equal(440f, Play.Origin.Freq(), 3f);
		Assert.Equal(1f, Play.Origin.Amplitude());
		Assert.Equal(2, Play.Origin.Freqs().Length);
		// The meter shows the spectrum: bar 42 is bin 82, about 441 Hz, at its full height of 1.5.
		Assert.Equal(-2.5f, Play.Named("Bar(Clone)")[42].transform.position.y, 3);
		var output = new float[1024];
		microphoner.GetComponent<AudioSource>().GetOutputData(output, 0);
		Assert.All(output, s => Assert.Equal(0f, s));
		// A reactor hears the pitch nearest its note, here the weaker overtone.
		var swing = Play.Find<FreqSwingScript>("DropBody");
		swing.resonance_note = 12;
		Engine.Run(0.5f);
		Assert.True(swing.curr_pow > 0.5f);
		Engine.Run(1.5f);
		Assert.Equal(0f, Play.Origin.Amplitude());
	}

	[Fact]
	public void NoiseRaisesTheThresholdUntilQuiet() {
		Microphone(0.5f, Enumerable.Range(0, 9).Select(i => (300f + 150 * i, 0.05f)).ToArray());
		Play.Start(FreqOriginScript.SINGCONTROL);
		Engine.Run(0.5f);
		Assert.True(Play.Find<Microphoner>("Microphoner").allpitches.Length > 7);
		Assert.Empty(Play.Origin.Freqs());
		Assert.True(Microphoner.threshold > 2 * Microphoner.origthreshold);
		Engine.Run(1.5f);
		Assert.Equal(Microphoner.origthreshold, Microphoner.threshold);
		for (int i = 0; i < 10; i++)
			Play.Key(KeyCode.DownArrow);
		Assert.Equal(0.0005f, Microphoner.origthreshold);
		Play.Key(KeyCode.UpArrow);
		Assert.Equal(0.0008f, Microphoner.origthreshold, 6);
	}

	[Fact]
	public void SineSoundsAtThePitch() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Play.Sing(440);
		Engine.Run(0.5f);
		var output = new float[4096];
		Play.Find<AudioSource>("Singer").GetOutputData(output, 0);
		int crossings = Enumerable.Range(1, output.Length - 1).Count(i => output[i - 1] < 0 != output[i] < 0);
		Assert.Equal(440f, crossings / 2f * 44100 / output.Length, 10f);
		Assert.Equal(40f / 440, output.Max(), 3);
	}

	[Fact]
	public void SingerMovesWithTheLoudness() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		var singer = Play.Find<Animator>("Singer");
		Engine.Run(0.5f);
		Assert.Equal(0f, singer.GetFloat("Blend"));
		Play.Sing(440);
		Engine.Run(0.5f);
		// A sine of amplitude 40 / 440 has an RMS of 0.064, times 3.1.
		Assert.Equal(0.2f, singer.GetFloat("Blend"), 0.01f);
	}
}
