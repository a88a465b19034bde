// The host: plays the engine's part. It builds the game's two scenes in code, as the scene files
// would hold them, and runs the stand-in's frame loop on commands read from standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	public static void Main (string[] args) {
		if (args.Contains("--android")) Application.platform = RuntimePlatform.Android;
		Engine.builder = Build;
		Engine.Load("Menu");
		Wait(0);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			switch (w[0]) {
				case "wait": Wait(float.Parse(w[1])); break;
				case "click": Click(float.Parse(w[1]), float.Parse(w[2])); break;
				case "key": Engine.Press(Enum.Parse<KeyCode>(w[1])); Wait(0); break;
				case "hit": Hit(w[1]); break;
				case "send": GameObject.Find(w[1])?.SendMessage(w[2]); break;
				case "show": Show(); break;
				default: Console.WriteLine("commands: wait SECONDS, click X Y, key NAME, hit NAME, send OBJECT METHOD, show"); break;
			}
		}
	}

	/// <summary>Runs 60 frames a second for that long, and at least one frame.</summary>
	public static void Wait (float seconds) {
		for (int i = 0; i < Math.Max(1, seconds * 60) && !Engine.quit; i++) Engine.Frame(1 / 60f);
	}

	/// <summary>A click at a point of the 1280x800 screen, handled in one frame.</summary>
	public static void Click (float x, float y) {
		Engine.Click(x, y);
		Wait(0);
	}

	/// <summary>The ball touches a scene object: the posts are collisions, the rest triggers.</summary>
	public static void Hit (string name) {
		var ball = GameObject.Find("Ball");
		var other = GameObject.Find(name);
		if (ball == null || other == null) Console.WriteLine("nothing to hit: " + name);
		else Engine.Contact(ball, other, !(name == "Keeper" || name == "Cylinder001"));
	}

	public static void Show () {
		foreach (var d in Engine.drawn) Console.WriteLine("gui " + d);
		foreach (var g in Engine.scene.Where(g => g.activeSelf).ToList()) {
			var texts = g.GetComponents<Text>();
			if (texts.Length > 0) Console.WriteLine("panel " + g.name + ": " + string.Join(" | ", texts.Select(t => t.text)));
			if (g.name.EndsWith("(Clone)")) {
				Console.WriteLine("popup " + g.name);
				UnityEngine.Object.Destroy(g);
			}
		}
	}

	public static void Build (string scene) {
		if (scene == "Menu") Menu();
		else Game();
	}

	static void Menu () {
		var menu = new GameObject("MainMenu");
		menu.AddComponent<AudioSource>();
		var m = Placeholders(menu.AddComponent<MainMenu>());
		m.helpTex.height = 1200;
		m.objLoader = new GameObject("objLoader");
		m.objLoader.SetActive(false);
		new GameObject("BgSound").AddComponent<AudioSource>();
	}

	static void Game () {
		var owner = new GameObject("ModeController");
		owner.AddComponent<AudioSource>();
		var m = Placeholders(owner.AddComponent<ModeController>());
		m.guiSkin = new GUISkin { customStyles = new[] { new GUIStyle { name = "pauseButton" } } };
		m.countDownSounds = Enumerable.Range(1, 12).Select(i => new AudioClip { name = "count" + i }).ToArray();
		m.timeBack = new GameObject("timeBack");
		m.timeText = new GameObject("timeText");
		m.TimePanel = new GameObject("TimePanel");
		m.uiTime = m.TimePanel.AddComponent<Text>();
		m.ScorePanel = new GameObject("ScorePanel");
		m.uiScore = m.ScorePanel.AddComponent<Text>();
		m.uiHighScore = m.ScorePanel.AddComponent<Text>();
		m.pausePanel = new GameObject("pausePanel");
		m.uiPauseScore = m.pausePanel.AddComponent<Text>();
		m.pausePanel.SetActive(false);
		m.GameOverPanel = new GameObject("GameOverPanel");
		m.uiGameOverScore = m.GameOverPanel.AddComponent<Text>();
		m.GameOverPanel.SetActive(false);
		m.target = Body("TargetLarge");
		m.med_target = Body("TargetMedium");
		m.small_target = Body("TargetSmall");
		m.clok = Body("TargetClock");
		m.plus_ten = Body("Plus_ten");
		Sounding("Goal", "net");
		Body("Keeper").tag = "Keeper";
		Sounding("Cylinder001", "post");
		Body("miss");

		var ball = Body("Ball");
		ball.tag = "Ball";
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<AudioSource>();
		var bouncy = ball.AddComponent<HowBouncy>();
		bouncy.bounciness = 0.6f;
		foreach (var f in typeof(HowBouncy).GetFields().Where(f => f.Name.EndsWith("popup"))) {
			var popup = new GameObject(f.Name);
			Engine.scene.Remove(popup); // a prefab, not in the scene
			f.SetValue(bouncy, popup);
		}
		new GameObject("GameController").AddComponent<GameController>().ball = ball;
	}

	static GameObject Body (string name) {
		var g = new GameObject(name);
		g.AddComponent<Collider>();
		return g;
	}

	/// <summary>A body whose HitSound plays that clip.</summary>
	static void Sounding (string name, string clip) {
		var g = Body(name);
		g.AddComponent<AudioSource>();
		g.AddComponent<HitSound>().clip = new AudioClip { name = clip };
	}

	/// <summary>Missing art: each Texture, GUIStyle and AudioClip field gets a blank one named after it.</summary>
	static T Placeholders<T> (T script) {
		foreach (var f in typeof(T).GetFields()) {
			if (f.FieldType == typeof(Texture)) f.SetValue(script, new Texture { name = f.Name, width = 80, height = 80 });
			if (f.FieldType == typeof(GUIStyle)) f.SetValue(script, new GUIStyle { name = f.Name });
			if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip { name = f.Name });
		}
		return script;
	}
}
