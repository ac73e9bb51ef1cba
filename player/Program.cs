using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The start: loads the menu, then takes one command a line from standard input and prints what would be on screen.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Engine.Boot(Stage.Menu, Stage.Level);
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;
	switch (words[0]) {
		case "key" when words.Length == 2 && Key(words[1], out var key):
			Input.Press(key);
			Engine.Frame();
			Input.Release(key);
			break;
		case "hold" when words.Length == 2 && Key(words[1], out var key):
			Input.Press(key);
			break;
		case "release" when words.Length == 2 && Key(words[1], out var key):
			Input.Release(key);
			break;
		case "mouse" when words.Length == 3 && float.TryParse(words[1], out var x) && float.TryParse(words[2], out var y):
			Input.mousePosition = new Vector3(x, y, 0);
			break;
		case "wait" when words.Length == 2 && float.TryParse(words[1], out var seconds):
			Engine.Run(seconds);
			break;
		case "show":
			foreach (var go in Engine.Objects)
				Console.WriteLine(Show(go));
			break;
		case "key" or "hold" or "release" when words.Length == 2:
			Console.WriteLine($"unknown key: {words[1]}");
			break;
		default:
			Console.WriteLine($"unknown command: {line.Trim()}");
			break;
	}
}
Speaker.Write();

static bool Key(string name, out KeyCode key) => Enum.TryParse(name, true, out key) && Enum.IsDefined(key);

static string Show(GameObject go) {
	var parts = new List<string> { $"{go.name} {go.transform.position} rot {go.transform.rotation.eulerAngles.z:0.0}" };
	foreach (var r in go.GetComponents<Renderer>())
		parts.Add($"{(r.enabled ? "on" : "off")} {(r as SpriteRenderer)?.sprite?.name} color {(r as SpriteRenderer)?.color} material {r.material.color} order {r.sortingOrder}");
	foreach (var t in go.GetComponents<Text>())
		parts.Add($"text \"{t.text}\"");
	foreach (var i in go.GetComponents<Image>())
		parts.Add($"fill {i.fillAmount:0.00}");
	foreach (var a in go.GetComponents<Animator>())
		parts.Add($"Blend {a.GetFloat("Blend"):0.00}");
	foreach (var p in go.GetComponents<ParticleSystem>())
		parts.Add($"particles {p.particleCount}");
	foreach (var s in go.GetComponents<AudioSource>())
		parts.Add($"audio {s.clip?.name} {(s.isPlaying ? "playing" : "stopped")} pitch {s.pitch:0.00} volume {s.volume:0.00}");
	return string.Join(" | ", parts);
}
