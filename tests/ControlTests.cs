/*
 * Checks the note and spectrum-bin conversions, the menu keys, the fade overlay, and the mouse and
 * tapping ways of giving a pitch. Most tests begin with Play.Start, which boots the menu afresh
 * and presses Alpha1 plus the method. Each test then drives frames and keys through Play and reads
 * the pitch origin, the camera's AudioSource or the spawned overlay.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The menu, the fade and the three ways of giving a pitch, with the rules they rest on.
/// </summary>
public class ControlTests {
	[Fact]
	public void NotesAndSpectrumBinsConvert() {
		// Notes count semitones from 440 Hz: 880 Hz is one octave up, giving 12, and 220 Hz gives
		// -12. Note 3 is 440 times 2^(3/12), about 523.25 Hz.
		Assert.Equal(12f, Tools.Freq_To_Note(880), 3);
		Assert.Equal(-12f, Tools.Freq_To_Note(220), 3);
		Assert.Equal(523.25f, Tools.Note_To_Freq(3), 0.01f);
		// Bin 82 maps to about 441.43 Hz, and 441.5 Hz maps back to 82, so near A4 the two
		// conversions round-trip within a hertz.
		Assert.Equal(441.43f, Microphoner.Idx_To_Pitch(82), 1);
		Assert.Equal(82, Microphoner.Pitch_To_Idx(441.5f));
	}

	[Fact]
	public void MenuKeysChooseTheMethodAndEscapeQuits() {
		// The loop treats the method constants from MOUSECONTROL to SPACECONTROL as consecutive
		// integers, because Play.Start picks the key by adding the method to Alpha1.
		for (int method = FreqOriginScript.MOUSECONTROL; method <= FreqOriginScript.SPACECONTROL; method++) {
			Play.Start(method);
			Assert.Equal(method, Play.Origin.control);
		}
		// A bare boot leaves the menu up, so this Escape is pressed in the menu and must ask the
		// engine to quit.
		Engine.Boot(Stage.Menu, Stage.Level);
		Play.Key(KeyCode.Escape);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void OverlayFadesOnTheFirstStartOnly() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		var overlay = Play.Find<SpriteRenderer>("FadeToLight");
		// One second into the fade the overlay's alpha is near half. At 2.1 s in all it has been
		// destroyed, and the flames are present.
		Engine.Run(1f);
		Assert.InRange(overlay.color.a, 0.4f, 0.6f);
		Engine.Run(1.1f);
		Assert.True(overlay == null);
		Assert.NotNull(GameObject.Find("Flames"));
		// Escape goes back to the menu and key 1 starts again. Because this start is not the
		// first, the overlay exists but is disabled, and it is gone about two seconds later.
		Play.Key(KeyCode.Escape);
		Play.Key(KeyCode.Alpha1);
		Engine.Frame();
		Assert.False(Play.Find<SpriteRenderer>("FadeToLight").enabled);
		Engine.Run(2.1f);
		Assert.Null(GameObject.Find("FadeToLight"));
	}

	[Fact]
	public void MouseGivesPitchAndLoudness() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		// Play.Sing places the mouse at x = 200 + hz / 5, so x = 288 gives 440 Hz. Loudness stays
		// 0 until the mouse button is held.
		Input.mousePosition = new Vector3(288, 100, 0);
		Engine.Frame();
		Assert.Equal(440f, Play.Origin.Freq());
		Assert.Equal(new[] { 440f }, Play.Origin.Freqs());
		Assert.Equal(0f, Play.Origin.Amplitude());
		Input.Press(KeyCode.Mouse0);
		Engine.Run(0.5f);
		Assert.Equal(1f, Play.Origin.Amplitude());
		var voice = Camera.main.GetComponent<AudioSource>();
		// 440 Hz over 440 gives the camera's voice a pitch of 1, and half a second of holding the
		// button brings its volume to 2.
		Assert.Equal(1f, voice.pitch, 3);
		Assert.Equal(2f, voice.volume, 3);
		Assert.True(voice.isPlaying);
	}

	[Fact]
	public void TappingGivesASemitonePitch() {
		Play.Start(FreqOriginScript.SPACECONTROL);
		foreach (var key in new[] { KeyCode.Space, KeyCode.A, KeyCode.S, KeyCode.D }) {
			Play.Key(key);
			// Play.Key already runs one frame, so subtracting one deltaTime makes each press plus
			// its run last 0.2 s.
			Engine.Run(0.2f - Time.deltaTime);
		}
		// Four taps 0.2 s apart: 5 taps a second, 550 Hz, snapped to 554.37 Hz (note 4).
		var taps = Play.Find<SpacePitchHandler>("SpacePitchHandler");
		Assert.Equal(550f, taps.pitch, 1);
		Assert.Equal(554.37f, Play.Origin.Freq(), 1);
		// Four taps give an amplitude of 0.4.
		Assert.Equal(0.4f, Play.Origin.Amplitude(), 3);
		var voice = Camera.main.GetComponent<AudioSource>();
		Engine.Run(0.3f);
		Assert.Equal(554.37f / 440f, voice.pitch, 0.01f);
	}

	[Fact]
	public void TapsCountFourAtMostAndOnlyWithinASecond() {
		Play.Start(FreqOriginScript.SPACECONTROL);
		var taps = Play.Find<SpacePitchHandler>("SpacePitchHandler");
		// Eight taps come 0.1 s apart. The amplitude never passes 0.4, and ten taps a second give
		// 1100 Hz, twice the 550 Hz of five taps a second.
		for (int i = 0; i < 8; i++) {
			Play.Key(KeyCode.Space);
			Engine.Run(0.1f - Time.deltaTime);
			Assert.True(taps.amp <= 0.4f);
		}
		Assert.Equal(0.4f, taps.amp, 3);
		Assert.Equal(1100f, taps.pitch, 0);
		// After two seconds with no taps, both amplitude and pitch fall to 0, since only taps
		// within the last second count.
		Engine.Run(2f);
		Assert.Equal(0f, taps.amp);
		Assert.Equal(0f, taps.pitch);
	}

	[Fact]
	public void OctaveKeysShiftWithinTwoOctaves() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Input.mousePosition = new Vector3(288, 0, 0);
		// F4 doubles 440 Hz to 880 Hz. Three more presses stop at 1760 Hz, two octaves up, and six
		// presses of F3 from there end at 110 Hz, two octaves below 440 Hz.
		Play.Key(KeyCode.F4);
		Assert.Equal(880f, Play.Origin.Freq());
		for (int i = 0; i < 3; i++)
			Play.Key(KeyCode.F4);
		Assert.Equal(1760f, Play.Origin.Freqs()[0]);
		for (int i = 0; i < 6; i++)
			Play.Key(KeyCode.F3);
		Assert.Equal(110f, Play.Origin.Freq());
	}
}
