/*
 * Checks the physical reactions of stage props: candles that tip and burn nearby characters, a
 * vase that breaks or drops from a pillar, and bodies that drop, spin or are pushed. Each test
 * starts the mouse method, sings a note through Play.Sing by holding the mouse at a pitch, and
 * runs the engine for some seconds. It then inspects transforms, components and spawned objects. A
 * 3D body stops at y = 0 only while it has a SphereCollider, which the vase tests rely on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What falls, spins, lands and burns.
/// </summary>
public class PhysicsTests {
	[Fact]
	public void LitCandleTippedOverBurnsTheCharactersNearIt() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Engine.Frame();
		// The first spawned candle is kept and the others are queued for destruction, so only this
		// one can burn characters.
		var candle = Play.Named("Candle(Clone)")[0];
		foreach (var other in Play.Named("Candle(Clone)").Skip(1))
			Object.Destroy(other);
		// Each candle copy draws its own note, so the test reads the copy's note. The spawner's
		// prefab keeps 20.
		float note = candle.GetComponent<FreqFallScript>().resonance_note;
		// Each copy gets its own draw; the prefab keeps the stage's note.
		Assert.Equal(20f, Play.Find<CandelSpawner>("CandelSpawner").spawned.GetComponent<FreqFallScript>().resonance_note);
		var near = Play.All<character_killer>().Where(c => Vector3.Distance(c.transform.position, candle.transform.position) < 3f).ToArray();
		// A semitone below the note must enable the second sprite renderer in the candle's tree.
		// Singing the exact note afterwards must kill every character that started within 3 units.
		Play.Sing(Tools.Note_To_Freq(note - 1));
		Engine.Run(3f);
		Assert.True(candle.GetComponentsInChildren<SpriteRenderer>()[1].enabled);
		Play.Sing(Tools.Note_To_Freq(note));
		Engine.Run(0.5f);
		// NotEmpty guards the Assert.All below, which would pass on an empty array.
		Assert.NotEmpty(near);
		Assert.All(near, c => Assert.True(c == null));
		// Each killed character gets one blood effect that emits 30 particles at sorting order
		// -100. Three seconds later the blood and the candle are all gone.
		var blood = Play.Named("BloodParticles");
		Assert.Equal(near.Length, blood.Length);
		Assert.All(blood, b => Assert.Equal(30, b.GetComponent<ParticleSystem>().particleCount));
		Assert.All(blood, b => Assert.Equal(-100, b.GetComponent<ParticleSystemRenderer>().sortingOrder));
		Assert.Null(candle.GetComponent<FreqSwingScript>());
		Engine.Run(3f);
		Assert.True(candle == null);
		Assert.Empty(Play.Named("BloodParticles"));
	}

	[Fact]
	public void CandleBurnsOnlyLitAndPastFortyFiveDegrees() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Engine.Frame();
		var candle = Play.Named("Candle(Clone)")[0];
		// With the swing disabled, the rotations the test sets are not driven by singing.
		candle.GetComponent<FreqSwingScript>().enabled = false;
		var body = candle.GetComponent<Rigidbody2D>();
		var character = Play.All<character_killer>()[0];
		candle.transform.position = character.transform.position;
		// Unlit at 60 degrees, the candle does no damage. Once lit, -45 degrees leaves health at 6
		// and -46 takes it to 0, so the candle must be lit and tilted past 45 degrees.
		body.rotation = 60;
		Engine.Frame();
		candle.GetComponent<CandelScript>().lit = true;
		body.rotation = -45;
		Engine.Frame();
		Assert.Equal(6f, character.health);
		body.rotation = -46;
		Engine.Frame();
		Assert.Equal(0f, character.health);
	}

	[Fact]
	public void BrokenVaseFallsFromThePillarAndShatters() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Engine.Frame();
		var vase = GameObject.Find("Vase");
		// Singing the vase's own note swaps its sprite to vase_broken and removes its break
		// script.
		Play.Sing(Tools.Note_To_Freq(vase.GetComponent<VaseBreakScript>().resonance_note));
		Engine.Run(5f);
		Assert.Equal("vase_broken", vase.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Null(vase.GetComponent<VaseBreakScript>());
		// The pillar top's note tips the pillar to between 300 and 350 degrees about z, 10 to 60
		// degrees clockwise, and the vase begins to fall.
		Play.Sing(Tools.Note_To_Freq(Play.Find<FreqSwingScript3D>("PillarTop").resonance_note));
		Engine.Run(1f);
		Assert.InRange(GameObject.Find("Pillar").transform.rotation.eulerAngles.z, 300f, 350f);
		Assert.True(vase.transform.position.y < 23.5f);
		Engine.Run(2f);
		// The broken vase lands and becomes ten shards using sprites vaseshard0 to vaseshard2,
		// which are cleared two seconds later.
		Assert.True(vase == null);
		Assert.Equal(10, Play.Named("VaseShard(Clone)").Length);
		Assert.All(Play.Named("VaseShard(Clone)"), s => Assert.Matches("^vaseshard[0-2]$", s.GetComponent<SpriteRenderer>().sprite.name));
		Engine.Run(2f);
		Assert.Empty(Play.Named("VaseShard(Clone)"));
	}

	[Fact]
	public void UnbrokenVaseDropsThroughTheFloor() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Engine.Frame();
		var vase = GameObject.Find("Vase");
		Play.Sing(Tools.Note_To_Freq(Play.Find<FreqSwingScript3D>("PillarTop").resonance_note));
		Engine.Run(5f);
		// An unbroken vase loses its SphereCollider and passes below the floor at y = 0 without
		// making shards.
		Assert.True(vase.transform.position.y < -1f);
		Assert.Null(vase.GetComponent<SphereCollider>());
		Assert.Empty(Play.Named("VaseShard(Clone)"));
	}

	[Fact]
	public void VaseLandsASecondAfterItFalls() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Engine.Frame();
		var vase = GameObject.Find("Vase");
		Play.Sing(Tools.Note_To_Freq(Play.Find<FreqSwingScript3D>("PillarTop").resonance_note));
		// Frames run until the vase is unparented from the pillar, which marks the start of its
		// fall.
		while (vase.transform.parent != null)
			Engine.Frame();
		Engine.Run(1.05f);
		// After 1.05 s of falling, the vase is placed at y = 0.01. Its downward velocity carries
		// it to the floor on the next step, which counts as a landing.
		vase.transform.position = new Vector3(9, 0.01f, 3);
		Engine.Frame();
		Assert.Null(vase.GetComponent<SphereCollider>());
	}

	[Fact]
	public void VaseIgnoresALandingWithinASecondOfStartMe() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		Engine.Frame();
		var vase = GameObject.Find("Vase");
		// Removing the break script and the pillar's swing leaves the test's own StartMe call as
		// the only start of a fall.
		Object.Destroy(vase.GetComponent<VaseBreakScript>());
		Object.Destroy(Play.Find<FreqSwingScript3D>("PillarTop"));
		Engine.Frame();
		// From y = 1 with no constraints, the vase reaches the floor in about 0.45 s, sqrt(2 /
		// 9.81). That is inside the one-second window after StartMe, so the landing is ignored and
		// the vase survives.
		vase.transform.position = new Vector3(9, 1, 3);
		vase.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		vase.GetComponent<ShardOnImpact>().StartMe();
		Engine.Run(2f);
		Assert.True(vase != null);
		Assert.Empty(Play.Named("VaseShard(Clone)"));
	}

	[Fact]
	public void DroppingObjectSpinsWhenItsHealthIsGone() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		var drop = GameObject.Find("DropBody");
		// Note 8 is about 698.5 Hz. A second of it removes both of the drop body's scripts, and
		// the body is left spinning at 5 to 10 degrees a second.
		Play.Sing(Tools.Note_To_Freq(8));
		Engine.Run(1f);
		Assert.Null(drop.GetComponent<FreqDropScript>());
		Assert.Null(drop.GetComponent<FreqSwingScript>());
		Assert.InRange(System.Math.Abs(drop.GetComponent<Rigidbody2D>().angularVelocity), 5f, 10f);
	}

	[Fact]
	public void PushedBodyMovesTheWayItGoes() {
		Play.Start(FreqOriginScript.MOUSECONTROL);
		var body = Play.Find<Rigidbody2D>("PushBody");
		// Note 2, about 493.9 Hz, pushes the body toward negative x, past -9.1 within three
		// seconds.
		Play.Sing(Tools.Note_To_Freq(2));
		Engine.Run(3f);
		Assert.True(body.velocity.x < 0);
		Assert.True(body.transform.position.x < -9.1f);
	}
}
