/*
 * Checks what the stage shows and scores under the mouse method. It covers the spectrum meter's
 * colours and bar heights, chandeliers that swing and shatter, the reactor closeness rule, the
 * window's cracks, the combo and score, the win screen, the valkyrie's blend and depth sorting.
 * Tests steer the game through Play helpers and Engine.Run, then read renderer, text and component
 * state directly. Some tests set reactor or combo values by hand so that a single rule can be
 * traced with known numbers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What reacts on the stage, the combo and the score, and the win screen.
/// </summary>
public class StageTests {
	/// <summary>
	/// Bars come in spawn order, and the tests treat bar i as spectrum bin i + 40.
	/// </summary>
	static SpriteRenderer[] Bars => Play.Named("Bar(Clone)").Select(b => b.GetComponent<SpriteRenderer>()).ToArray();

	[Fact]
	public void MeterIsGreenAtEachResonanceAndPeaksAtThePitch() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Engine.Frame();
		// A bar should be green exactly when its index, a reactor's resonance bin minus 40, falls
		// in 0 to 359. Every other bar is red.
		var green = Play.All<FreqReactorScript>().Select(r => Microphoner.Pitch_To_Idx(r.resonance_frequency) - 40).Where(i => i >= 0 && i < 360).ToHashSet();
		Assert.Equal(360, Bars.Length);
		for (int i = 0; i < 360; i++)
			Assert.Equal(green.Contains(i) ? Color.green : Color.red, Bars[i].material.color);
		Play.Sing(440);
		Engine.Frame();
		// At 440 Hz the peak bar rises 1.2 above the base of -4, the bar two bins away rises 0.6,
		// and the bar four bins away does not rise.
		int peak = Microphoner.Pitch_To_Idx(440) - 40;
		Assert.Equal(-4f + 1.2f, Bars[peak].transform.position.y, 3);
		Assert.Equal(-4f + 0.6f, Bars[peak + 2].transform.position.y, 3);
		Assert.Equal(-4f, Bars[peak + 4].transform.position.y, 3);
		// After F4 the heard pitch is doubled, so singing 220 Hz raises the same peak bar as 440
		// Hz did.
		Play.Key(KeyCode.F4);
		Play.Sing(220);
		Engine.Frame();
		Assert.Equal(-4f + 1.2f, Bars[peak].transform.position.y, 3);
	}

	[Fact]
	public void ChandelierSwingsThenShattersForScore() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Engine.Run(2.1f);
		var chandeliers = Play.Named("Chandelier(Clone)");
		Assert.InRange(chandeliers.Length, 2, 4);
		var places = Play.Find<PositionHolderScript>("ChandelierPlaces");
		foreach (var c in chandeliers) {
			// Positions are rounded to three places so that float error cannot miss the five
			// slots, which lie 2.4 apart.
			Assert.Contains((float)System.Math.Round(c.transform.position.x, 3), new[] { -6f, -3.6f, -1.2f, 1.2f, 3.6f });
			// The spawner's whole note reaches each copy, and the meter shows where each part of it resonates.
			var note = c.GetComponent<FreqSwingScript>().resonance_note;
			// The note must be whole, and each reactor's frequency must agree with its own note.
			Assert.Equal(System.MathF.Round(note), note);
			Assert.Equal(Tools.Note_To_Freq(note), c.GetComponent<FreqSwingScript>().resonance_frequency);
			Assert.Equal(Tools.Note_To_Freq(c.GetComponent<FreqExploScript>().resonance_note), c.GetComponent<FreqExploScript>().resonance_frequency);
		}
		var p = places.GetRandomPosition();
		Assert.InRange(p.x, -6f, 6f);
		Assert.InRange(p.y, 7f, 9f);
		var swing = chandeliers[0].GetComponent<FreqSwingScript>();
		// A second at the swing note gives a power above 0.25, turns the body and raises the
		// score. A semitone higher then destroys the chandelier.
		Play.Sing(Tools.Note_To_Freq(swing.resonance_note));
		Engine.Run(1f);
		Assert.True(swing.curr_pow > 0.25f);
		Assert.NotEqual(0f, swing.GetComponent<Rigidbody2D>().rotation);
		Assert.True(float.Parse(Play.Score) > 0);
		Play.Sing(Tools.Note_To_Freq(swing.resonance_note + 1));
		Engine.Run(1f);
		Assert.True(chandeliers[0] == null);
		// Each destroyed chandelier leaves 30 shards. Releasing the mouse and waiting four seconds
		// clears them all.
		Assert.Equal(30 * chandeliers.Count(c => c == null), Play.Named("Shard(Clone)").Length);
		Input.Release(KeyCode.Mouse0);
		Engine.Run(4f);
		Assert.Empty(Play.Named("Shard(Clone)"));
	}

	// Closeness: precision left over times relative loudness, capped at 1, from the heard pitch nearest the note.
	[Fact]
	public void ReactorsRespondToPrecisionAndLoudness() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		var swing = Play.Find<FreqSwingScript>("DropBody");
		Play.Find<FreqDropScript>("DropBody").enabled = false;
		swing.rot_change_delta = 10f;
		// Half a semitone off gives 0.5. Requiring twice the loudness halves that to 0.25. A
		// precision_needed of 3 at loudness 1 leaves 2.5, which the cap brings to 1. With
		// rot_change_delta at 10, the test expects each value after a single frame.
		Play.Sing(Tools.Note_To_Freq(swing.resonance_note + 0.5f));
		Engine.Frame();
		Assert.Equal(0.5f, swing.curr_pow, 2);
		swing.amplitude_needed = 2f;
		Engine.Frame();
		Assert.Equal(0.25f, swing.curr_pow, 2);
		swing.precision_needed = 3f;
		swing.amplitude_needed = 1f;
		Engine.Frame();
		Assert.Equal(1f, swing.curr_pow, 2);
	}

	[Fact]
	public void WindowCracksAfterTheFadeAtItsPitch() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		var window = Play.Find<SpriteRenderer>("venutaustaasia");
		Play.Sing(1857);
		// The window stays on window0 through the first 1.5 s, while the fade runs. Ten more
		// seconds at 1857 Hz bring it to window2.
		Engine.Run(1.5f);
		Assert.Equal("window0", window.sprite.name);
		Engine.Run(10f);
		Assert.Equal("window2", window.sprite.name);
	}

	[Fact]
	public void ComboRisesOnLAndDecaysEachTick() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Engine.Run(2f);
		// Holding L for 1.5 s lifts the combo to its top of 5.0 and sets both audiences playing.
		// Two idle seconds then take it down to 4.5.
		Input.Press(KeyCode.L);
		Engine.Run(1.5f);
		Input.Release(KeyCode.L);
		Engine.Frame();
		Assert.Equal("x5.0", Play.Find<Text>("ComboText").text);
		Assert.True(Play.Find<Image>("ComboBar").fillAmount > 0.9f);
		Assert.All(Play.Named("Audience0").Concat(Play.Named("Audience1")), a => Assert.True(a.GetComponent<AudioSource>().isPlaying));
		Engine.Run(2f);
		Assert.Equal("x4.5", Play.Find<Text>("ComboText").text);
	}

	[Fact]
	public void ComboStaysInBoundsCountsGainsOnlyAndScalesScore() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Engine.Run(2.1f);
		var combo = Utils.Singleton<ComboCenter>.Instance;
		var claps = combo.GetComponent<AudioSource>();
		// A drop cannot take the combo below 1.0. The claps stay silent after gains of 0.5 and 0.1
		// and play after a further 0.2, even though the net change is only 0.3, so losses do not
		// cancel gains. Beyond that, 5.0 is the top, with a ratio of 1.
		combo.IncreaseComboLevel(-3f);
		Assert.Equal("1.0", combo.GetCombo());
		combo.IncreaseComboLevel(0.5f);
		combo.IncreaseComboLevel(-0.5f);
		combo.IncreaseComboLevel(0.1f);
		Assert.False(claps.isPlaying);
		combo.IncreaseComboLevel(0.2f);
		Assert.True(claps.isPlaying);
		combo.IncreaseComboLevel(10f);
		Assert.Equal("5.0", combo.GetCombo());
		Assert.Equal(1f, combo.GetComboRatio());
		// Score gains are multiplied by the combo, so 10 at 5.0 gives 50.
		combo.IncreaseScoreBy(10f);
		Assert.Equal("50", combo.GetScore());
	}

	[Fact]
	public void WinScreenShowsTheScoreAndEscapeGoesBack() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Engine.Run(0.5f);
		Assert.Null(GameObject.Find("WinScreen"));
		// The win screen appears once no FreqReactorScript remains and then shows a score of 0.
		foreach (var reactor in Play.All<FreqReactorScript>())
			Object.Destroy(reactor);
		Engine.Run(0.1f);
		Assert.Equal("Score: 0", Play.Find<Text>("WinScreen").text);
		Play.Key(KeyCode.Escape);
		Assert.NotNull(GameObject.Find("Menu"));
		// Key 1 starts again from the menu, and O brings up the win screen directly.
		Play.Key(KeyCode.Alpha1);
		Play.Key(KeyCode.O);
		Assert.NotNull(GameObject.Find("WinScreen"));
	}

	[Fact]
	public void ValkyrieBlendsWithPitchAndLoudness() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		var valkyrie = Play.Find<Animator>("Valkyrie");
		// At 1150 Hz the blend is 0.5. After a restart in tapping mode with no taps yet, it is 1.
		Play.Sing(1150);
		Engine.Frame();
		Assert.Equal(0.5f, valkyrie.GetFloat("Blend"), 3);
		Play.Start(FreqOriginScript.SPACECONTROL);
		Engine.Frame();
		Assert.Equal(1f, Play.Find<Animator>("Valkyrie").GetFloat("Blend"));
	}

	[Fact]
	public void DepthShadesAndSorts() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Engine.Frame();
		var chair = Play.Find<SpriteRenderer>("Chair1");
		// Chair1 is sorted at -200 and shaded to 0.75 red. Moving Character0 to z = 4 gives -40,
		// which fits -10 per unit of z.
		Assert.Equal(-200, chair.sortingOrder);
		Assert.Equal(0.75f, chair.color.r, 3);
		Assert.Equal(-20, Play.Find<SpriteRenderer>("Head0").sortingOrder);
		var character = Play.Find<SpriteRenderer>("Character0");
		character.transform.position = new Vector3(0, 0, 4);
		Engine.Frame();
		Assert.Equal(-40, character.sortingOrder);
	}
}
