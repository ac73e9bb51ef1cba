using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity's scenes would play: level 0, the menu, and level 1, the stage, built from the real
/// scripts with the names, tags, prefabs and field values they look up. Art and sound are blank placeholders.
/// </summary>
public static class Stage {
	public static void Menu() {
		var menu = Make("Menu", 0, 0, 0);
		menu.AddComponent<AudioSource>();
		Add<ManuHandler>(menu, m => { m.intro = Clip("intro", 2f); m.loop = Clip("loop", 4f); });
	}

	public static void Level() {
		var origin = Make("FreqOrigin", 0, 0, 0);
		origin.tag = "Freq";
		origin.AddComponent<FreqOriginScript>();
		Make("MousePitchHandler", 0, 0, 0).AddComponent<MousePitchHandler>();
		Make("SpacePitchHandler", 0, 0, 0).AddComponent<SpacePitchHandler>();
		var microphoner = Make("Microphoner", 0, 0, 0);
		microphoner.AddComponent<AudioSource>();
		microphoner.AddComponent<Microphoner>();
		var camera = Make("Main Camera", 0, 5, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		Add<AudioSource>(camera, s => { s.clip = Clip("sung", 2f); s.loop = true; });

		var combo = Make("ComboCenter", 0, 0, 0);
		combo.AddComponent<AudioSource>();
		Add<ComboCenter>(combo, c => c.claps = Clip("claps", 1f));
		Add<ComboMeter>(Make("ComboMeter", -8, 9, 0), m => {
			m.bar = Make("ComboBar", -8, 9, 0).AddComponent<Image>();
			m.text = Make("ComboText", -6, 9, 0).AddComponent<Text>();
			m.score = Make("ScoreText", 6, 9, 0).AddComponent<Text>();
		});
		var win = Make("WinScreen", 0, 5, 0);
		Add<FixScore>(win, f => f.score = win.AddComponent<Text>());
		win.SetActive(false);
		Add<GeneralStuffScript>(Make("GeneralStuff", 0, 0, 0), g => g.windscreen = win);

		var fade = Make("FadeToLight", 0, 5, -5);
		Sprite(fade, "black").color = new Color(0, 0, 0);
		var flames = Make("Flames", 0, 3, 20);
		Sprite(flames, "flames");
		flames.SetActive(false);
		Add<FadeToLight>(fade, f => { f.fadeTime = 2f; f.flames = flames; });

		var bar = Engine.Prefab(Make("Bar", 0, 0, 0));
		Sprite(bar, "bar");
		Add<FreqMeter>(Make("FreqMeter", 0, 0, 0), m => { m.bar = bar; m.width = 18f; m.poz = new Vector2(-9, -4); });

		Chandeliers();
		Candles();
		Pillar();

		var drop = Make("DropBody", -9, 4, 4);
		Sprite(drop, "weight");
		drop.AddComponent<Rigidbody2D>();
		Add<FreqDropScript>(drop, d => { d.healthmax = 1f; d.resonance_note = 8; d.precision_needed = 1f; d.amplitude_needed = 1f; });
		Add<FreqSwingScript>(drop, Swing(0.7f, 15f, 0.02f));
		var push = Make("PushBody", -9, 1, 4);
		Sprite(push, "ball");
		push.AddComponent<Rigidbody2D>();
		Add<FreqSwing2Script>(push, s => { s.resonance_note = 2; s.precision_needed = 1f; s.amplitude_needed = 1f; });

		Sprite(Make("venutaustaasia", 0, 5, 30), "window0");
		Add<IkkunaDuunari>(Make("Window", 0, 5, 30), w => {
			w.waitfor = fade;
			w.sprites = new[] { new Sprite("window0"), new Sprite("window1"), new Sprite("window2") };
		});
		var valkyrie = Make("Valkyrie", 0, 1, 1);
		Sprite(valkyrie, "valkyrie");
		valkyrie.AddComponent<Animator>();
		valkyrie.AddComponent<ValkyrieControl>();
		var singer = Make("Singer", 2, 1, 1);
		var hum = Add<AudioSource>(singer, s => { s.clip = Clip("hum", 1f); s.loop = true; });
		hum.Play();
		singer.AddComponent<SineGenerator>();
		singer.AddComponent<Animator>();
		Add<AmplitudeAnimator>(singer, a => a.audiosource = hum);

		for (int i = 0; i < 3; i++)
			Sprite(Make("Chair" + i, -6 + 6 * i, 0, 15 + 5 * i), "bench").gameObject.AddComponent<Chair>();
		for (int i = 0; i < 2; i++) {
			var audience = Make("Audience" + i, -5 + 10 * i, 0, 2);
			audience.AddComponent<AudioSource>();
			Sprite(Make("Head" + i, -5 + 10 * i, 1, 2, audience), "head");
			Sprite(Make("Body" + i, -5 + 10 * i, 0, 2, audience), "body");
			Add<Clap>(audience, c => c.claps = new[] { Clip("clap1", 0.5f), Clip("clap2", 0.5f) });
		}
	}

	static void Chandeliers() {
		var shard = Shard("Shard");
		shard.AddComponent<DisappearOnImpact>();
		var chandelier = Engine.Prefab(Make("Chandelier", 0, 0, 0));
		Sprite(chandelier, "chandelier");
		chandelier.AddComponent<Rigidbody2D>();
		Add<FreqSwingScript>(chandelier, Swing(0.5f, 20f, 0.02f));
		Add<FreqExploScript>(chandelier, e => {
			e.healthmax = 1f;
			e.precision_needed = 1f;
			e.amplitude_needed = 1f;
			e.shard = shard;
			e.shards = new[] { new Sprite("shard0"), new Sprite("shard1"), new Sprite("shard2") };
		});
		Add<ChandelierSpawner>(Make("ChandelierSpawner", 0, 0, 0), s => {
			s.placelist = Places("ChandelierPlaces", -6, 7, 5, 12, 2, 4, 1);
			s.spawned = chandelier;
			s.min = 2;
			s.max = 4;
		});
	}

	static void Candles() {
		var blood = Make("Blood", 0, 0, 0);
		var particles = Make("BloodParticles", 0, 0, 0, blood);
		particles.AddComponent<ParticleSystemRenderer>();
		Add<BloodSpawner>(blood, b => b.particles = particles.AddComponent<ParticleSystem>());
		Engine.Prefab(blood);
		for (int i = 0; i < 3; i++) {
			var character = Make("Character" + i, -3 + 3 * i, 1.5f, 10);
			Sprite(character, "character");
			character.AddComponent<SorterScript>();
			Add<character_killer>(character, c => { c.health = 6f; c.blood = blood.GetComponent<BloodSpawner>(); });
		}
		var candle = Make("Candle", 0, 0, 0);
		Sprite(candle, "candle");
		candle.AddComponent<Rigidbody2D>();
		Add<FreqFallScript>(candle, f => { f.resonance_note = 20; f.precision_needed = 1f; f.amplitude_needed = 1f; });
		Add<FreqSwingScript>(candle, Swing(3f, 90f, 0.1f)).resonance_frequency = Tools.Note_To_Freq(20);
		var flame = Make("CandleFlame", 0, 0.5f, 0, candle);
		Sprite(flame, "flame").enabled = false;
		Add<CandelScript>(candle, c => c.flames = new[] { flame });
		Engine.Prefab(candle);
		Add<CandelSpawner>(Make("CandelSpawner", 0, 0, 0), s => {
			s.placelist = Places("CandelPlaces", -4, 2, 10, 8, 0.5f, 3, 1);
			s.spawned = candle;
			s.min = 2;
			s.max = 3;
		});
	}

	static void Pillar() {
		var vaseShard = Shard("VaseShard");
		Add<VaseShardScript>(vaseShard, v => v.shardpieces = new[] { new Sprite("vaseshard0"), new Sprite("vaseshard1"), new Sprite("vaseshard2") });
		// High enough that the falling vase lands after ShardOnImpact's grace of a second.
		var pillar = Make("Pillar", 9, 15, 3);
		var vase = Make("Vase", 9, 23.9f, 3, pillar);
		Sprite(vase, "vase");
		Add<Rigidbody>(vase, r => r.constraints = RigidbodyConstraints.FreezeAll);
		vase.AddComponent<SphereCollider>();
		Add<ShardOnImpact>(vase, s => s.shard = vaseShard);
		Add<VaseBreakScript>(vase, v => { v.mypillar = pillar; v.breaksprite = new Sprite("vase_broken"); });
		var top = Make("PillarTop", 9, 15, 3, pillar);
		Sprite(top, "pillar");
		Add<FreqSwingScript3D>(top, s => {
			s.vase = vase;
			s.dirmul = 1f;
			s.max_swing_amplitude = 30f;
			s.rot_change_delta = 0.01f;
			s.precision_needed = 1f;
			s.amplitude_needed = 1f;
		});
	}

	// A prefab of a falling piece that lands.
	static GameObject Shard(string name) {
		var shard = Engine.Prefab(Make(name, 0, 0, 0));
		Sprite(shard, name.ToLower());
		shard.AddComponent<Rigidbody>();
		shard.AddComponent<SphereCollider>();
		return shard;
	}

	static Action<FreqSwingScript> Swing(float frequency, float amplitude, float delta) => s => {
		s.swing_frequency = frequency;
		s.max_swing_amplitude = amplitude;
		s.rot_change_delta = delta;
		s.precision_needed = 1f;
		s.amplitude_needed = 1f;
	};

	// A PositionHolderScript whose corners AA, BA (width along x) and AB (height along y) are its children.
	static GameObject Places(string name, float x, float y, float z, float width, float height, int xdiv, int ydiv) {
		var places = Make(name, x, y, z);
		Add<PositionHolderScript>(places, p => {
			p.AA = Make("AA", x, y, z, places);
			p.BA = Make("BA", x + width, y, z, places);
			p.AB = Make("AB", x, y + height, z, places);
			p.xdiv = xdiv;
			p.ydiv = ydiv;
		});
		return places;
	}

	static GameObject Make(string name, float x, float y, float z, GameObject parent = null) {
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	static T Add<T>(GameObject go, Action<T> set) where T : Component, new() {
		var component = go.AddComponent<T>();
		set(component);
		return component;
	}

	static SpriteRenderer Sprite(GameObject go, string sprite) => Add<SpriteRenderer>(go, r => r.sprite = new Sprite(sprite));

	static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
}
