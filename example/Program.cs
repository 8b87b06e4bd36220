// The engine's part: builds the two scenes, takes the player's typed input, runs frames and prints
// what the screen and the scripts show.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Returned for an unknown command word or for arguments that fail to parse. A blank line
	/// splits to an empty array, so w[0] throws inside the try and also lands here.
	/// </summary>
	const string Commands = "commands: screen W H, tap X Y, key NAME, drive V, turret H V, tilt DEGREES, speed N, center X Y Z, hp N, collect N, wait SECONDS";
	/// <summary>
	/// Set by the scene builders so that Command and Show can reach the latest scene's objects;
	/// menu comes from Start, the rest from training.
	/// </summary>
	public static Mainmeu menu;
	public static HealtCounter hud;
	public static TankController tank;
	public static DamageManager damage;
	public static TurretJoint turret;

	static void Main () {
		Boot();
		string line;
		// Quit is checked before reading, so no further line is read after a frame quits.
		while (!Application.quit && (line = Console.ReadLine()) != null)
			Console.WriteLine(Command(line));
		if (Application.quit) Console.WriteLine("Application.Quit: the game ends");
	}

	public static void Boot () {
		Engine.scenes["Start"] = BuildStart;
		Engine.scenes["DeserSceneTraining"] = BuildTraining;
		Time.time = 0;
		// Boot resets time and quit so that tests can call it again and again.
		Application.quit = false;
		Engine.Load("Start");
	}

	// One command, then its frames; returns what is printed.
	public static string Command (string line) {
		// A LoadLevel from the previous command is applied before this command writes to the tank,
		// hud or damage. Otherwise the first frame's LoadNext would replace those objects and drop
		// the setting.
		Engine.LoadNext();
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The invariant culture reads "0.02" the same in every locale. A missing index or a bad
		// number throws into the catch.
		float F (int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		int frames = 1;
		try {
			switch (w[0]) {
				case "screen": (Screen.width, Screen.height) = ((int)F(1), (int)F(2)); break;
				case "tap": Input.tap = new Vector3(F(1), F(2), 0); break;
				// Parsing ignores case, so "key escape" also works.
				case "key": Input.key = Enum.Parse<KeyCode>(w[1], true); break;
				case "drive": tank.Vertical = F(1); break;
				case "turret": (tank.TuretHorizontal, tank.TuretVertical) = (F(1), F(2)); break;
				// Rotates the body about X by the negated angle; "tilt 30" gives −π/6 rad.
				case "tilt": tank.Body.transform.localRotation = System.Numerics.Quaternion.CreateFromAxisAngle(System.Numerics.Vector3.UnitX, -F(1) * MathF.PI / 180); break;
				case "speed": tank._Velocity = F(1); break;
				case "center": tank.Center.localPosition = new Vector3(F(1), F(2), F(3)); break;
				case "hp": damage.HP = (int)F(1); break;
				case "collect": hud.collected = (int)F(1); break;
				// With deltaTime at 0.02, "wait 0.02" runs 1 frame and "wait 226.5" runs 11325.
				// "wait 0.01" gives 0.5, which Math.Round takes to 0 frames.
				case "wait": frames = (int)Math.Round(F(1) / Time.deltaTime); break;
				default: return Commands;
			}
		} catch (Exception) {
			return Commands;
		}
		for (int i = 0; i < frames && !Application.quit; i++) Engine.Frame();
		return Show();
	}

	static string Show () {
		// "loading X" means a frame has called LoadLevel; X is built by the next command or frame.
		string s = $"scene {Engine.scene}, time {Time.time:F2}" + (Engine.next == null ? "" : ", loading " + Engine.next);
		if (Engine.scene == "Start")
			s += $"\nfont size {menu.skin.button.fontSize}\ndrawn: {string.Join("; ", GUI.drawn)}\nopened: {Application.url}";
		else {
			HingeJoint gun = turret.GunRigidbody.hingeJoint;
			s += $"\n{hud.scoreText.text} | {hud.collectText.text}"
				+ $"\nVelocity {tank.Velocity}, MotorForce {tank.MotorForce}, centre of mass {tank.Body.centerOfMass}"
				+ $"\nturret target {turret.TurretRigidbody.hingeJoint.spring.targetPosition}, gun target {gun.spring.targetPosition}"
				+ $" within {gun.limits.min}..{gun.limits.max}"
				+ $"\nignored collider pairs {Physics.ignored.Count}";
		}
		return s + $"\nads loaded {AdmobAd.Instance().loaded}, shown {AdmobAd.Instance().shown}";
	}

	/// <summary>
	/// The GameObject constructor adds the child to Engine.objects, so it receives frame messages,
	/// and it is active only while its parent is.
	/// </summary>
	static GameObject Child (GameObject parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// Only the name matters: GUI.Draw records it in the drawn lines.
	/// </summary>
	static Texture2D Blank (string name) => new Texture2D { name = name };

	static void BuildStart () {
		menu = new GameObject("Menu").AddComponent<Mainmeu>();
		menu.skin = new GUISkin();
		menu.Startb = Blank("Startb");
		menu.Rateb = Blank("Rateb");
		menu.Moreb = Blank("Moreb");
		menu.backgroundBlack = Blank("backgroundBlack");
		menu.backgroundText = Blank("backgroundText");
	}

	static void BuildTraining () {
		new GameObject("Game").AddComponent<Game>();
		GameObject root = new GameObject("Tank");
		hud = root.AddComponent<HealtCounter>();
		hud.scoreText = new GameObject("Health").AddComponent<GUIText>();
		hud.collectText = new GameObject("Collected").AddComponent<GUIText>();
		tank = root.AddComponent<TankController>();
		tank.military = new GameObject("Military").AddComponent<Military>();
		// Clamped linear from 0..1000 to 0..5000, so Evaluate(500) gives 2500.
		tank.MotorForceCurve = AnimationCurve.Linear(0, 0, 1000, 5000);
		GameObject body = Child(root, "Body");
		tank.Body = body.AddComponent<Rigidbody>();
		damage = body.AddComponent<DamageManager>();
		damage.HP = 100;
		tank.Colliders = new[] { body.AddComponent<Collider>() };
		tank.Center = Child(body, "Center").transform;
		for (int i = 0; i < 4; i++)
			tank.WheelsCollider.Add(Child(root, "Wheel" + i).AddComponent<Collider>());
		// The turret hangs under the body and the gun under the turret; each gets a Rigidbody and
		// a HingeJoint, which hingeJoint finds by GetComponent on the same object.
		GameObject tower = Child(body, "Turret"), gun = Child(tower, "Gun");
		turret = tower.AddComponent<TurretJoint>();
		turret.Controller = tank;
		turret.TurretParameters = new TurretJoint.Parameters();
		turret.TurretRigidbody = tower.AddComponent<Rigidbody>();
		tower.AddComponent<HingeJoint>();
		turret.GunRigidbody = gun.AddComponent<Rigidbody>();
		gun.AddComponent<HingeJoint>();
	}
}
