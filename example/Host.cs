// The start: does the host's part that Unity does for the game's scripts. It builds the scene and
// its assets, runs frames at 60 a second and takes the player's input as commands, one a line:
//   tap | swipe | hold <key> <seconds> | wait <seconds> | look | relaunch (the next start of the game)
//   press <Type>[:<object>].<Method> [args]         a public handler, as a button or a level object calls it
//   level <n>                                       a click on level button n
//   set <Type>[:<object>].<member>[.<member>] <value>  a public field or property, or a static switch
//   enter <object>                                  the bike enters that trigger of the level
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
	/// <summary>
	/// One frame at 60 a second; every command runs in whole frames of this length.
	/// </summary>
	const float Frame = 1 / 60f;
	/// <summary>
	/// Indexed by bike: entry i gives bike i its speed, in-air rotation speed and price, and the
	/// length of Speeds sets how many bikes, ghosts and shop displays are built (three).
	/// </summary>
	static readonly int[] Speeds = { 30, 40, 50 }, Handling = { 10, 20, 30 }, Prices = { 0, 300, 800 };
	/// <summary>
	/// One helmet and one body texture per colour are stored as assets, and the vehicle screen gets
	/// one toggle per colour.
	/// </summary>
	static readonly string[] Colours = { "Red", "Blue" };
	// Where MenuManager's objects stand: "screen:child,child;..."; the rest are screens of their own.
	const string Layout = "_MainMenu:_SubTitleText,_LoginPanel;_LevelSelect:_Levels1_10,_Levels11_20,_Levels1_10Button,_Levels11_20Button,"
		+ "_Levels1_10Arrow,_Levels11_20Arrow,_PleaseWaitText;_VehicleSelect:_VehicleSelectController;_LoadScreen:_LoadingLabel,_LoadingImage,"
		+ "_TapToStartLabel;_GameScreen2:_TimeLabel,_DistanceLabel,_LevelLabel;_WinScreen:_WinLabel;_CrashedScreen:_CrashedLabel,"
		+ "_CrashedSubScreen,_SkipLevel;_PausedScreen:_SoundLabel,_PauseInfoLabel";

	/// <summary>
	/// Builds the scene once, then runs each input line in order until the input ends.
	/// </summary>
	public static void Main()
	{
		Build();
		for (string line; (line = Console.ReadLine()) != null;)
		{
			Run(line);
		}
	}

	/// <summary>
	/// keepPrefs is passed on to Engine.Reset; relaunch passes true, while the first start passes
	/// false.
	/// </summary>
	public static void Build(bool keepPrefs = false)
	{
		Engine.Reset(keepPrefs);
		Transform assets = Make("Assets", null).transform;
		// The assets root is inactive, so the prefabs under it stay asleep and out of the scene's
		// searches; only their copies from Instantiate, made as roots, become active.
		assets.gameObject.SetActive(false);
		foreach (string colour in Colours)
		{
			Engine.Assets["Textures/" + colour + "Helmet"] = new Texture();
			Engine.Assets["Textures/" + colour + "Body"] = new Texture();
		}
		GameObject camera = Make("PlayerCamera", assets, typeof(Camera), typeof(CameraController), typeof(CameraShake));
		// Camera.main looks among active objects with this tag, so it finds the spawned copy of
		// this camera and not the prefab.
		camera.tag = "MainCamera";
		Engine.Assets["Offroad/PlayerCamera"] = camera;
		Engine.Assets["Offroad/BG"] = Make("BG", assets);
		Engine.Assets["Explosion"] = Make("Explosion", assets);
		// Levels 1 to 20, matching the _Levels1_10 and _Levels11_20 groups of the layout.
		for (int n = 1; n <= 20; n++)
		{
			Engine.Assets["Offroad/OffroadI/Level" + n] = Level(n, assets);
		}

		// The object stays inactive until every field MenuManager reads is filled; it is turned on
		// only at the end of Build.
		GameObject menu = new GameObject("MenuManager");
		menu.SetActive(false);
		MenuManager m = menu.AddComponent<MenuManager>();
		menu.AddComponent<PlayButton>();
		// LevelButtonScript.SetLevelNumber writes the number into the first Text below the button,
		// so the prefab needs the child label added next.
		m._LevelButtonPrefab = Make("LevelButton", assets, typeof(Image), typeof(LevelButtonScript));
		Add<Text>("Text", m._LevelButtonPrefab.transform);
		// One bike prefab per entry of Speeds; only the index i is used, not the element.
		m._VehiclePrefabs = Speeds.Select((s, i) => Bike(i, assets)).ToArray();
		m._GhostPrefabs = Speeds.Select((s, i) => Make("Ghost" + i, assets, typeof(InputVCR))).ToArray();
		m._VehiclePrefab = m._VehiclePrefabs[0];
		m._VehicleSelectController = VehicleSelect();
		// Public instance fields, inherited ones included. Each field still null gets a fresh
		// object of its type: an AudioClip named after the field, a GameObject with a
		// RectTransform, or a Text, Image or AudioSource on its own object. Fields of other types
		// stay null.
		FieldInfo[] fields = typeof(MenuManager).GetFields(BindingFlags.Instance | BindingFlags.Public);
		foreach (FieldInfo f in fields.Where(f => f.GetValue(m) == null))
		{
			Type t = f.FieldType;
			if (t == typeof(AudioClip))
			{
				f.SetValue(m, new AudioClip { name = f.Name });
			}
			else if (t == typeof(GameObject))
			{
				// The RectTransform replaces the object's plain Transform.
				f.SetValue(m, Make(f.Name, null, typeof(RectTransform)));
			}
			else if (t == typeof(Text) || t == typeof(Image) || t == typeof(AudioSource))
			{
				f.SetValue(m, Make(f.Name, null).AddComponent(t));
			}
		}
		// Each entry splits into a screen's field and its children's fields; for example
		// _MainMenu:_SubTitleText,_LoginPanel puts the subtitle and login panel under the main
		// menu, keeping their local positions.
		foreach (string[] screen in Layout.Split(';').Select(s => s.Split(':')))
		{
			foreach (string child in screen[1].Split(','))
			{
				Part(m, child).SetParent(Part(m, screen[0]), false);
			}
		}
		// After the layout, only screens are still roots, so this hides every screen but
		// _MainMenu. Children now under a screen stay active and show whenever their screen does.
		// An object already inactive, such as the vehicle select controller, stays off.
		foreach (FieldInfo f in fields.Where(f => f.FieldType == typeof(GameObject) && f.Name != "_MainMenu"))
		{
			GameObject screen = (GameObject)f.GetValue(m);
			screen.SetActive(screen.activeSelf && screen.transform.parent != null);
		}
		m._MusicAudioSource.volume = 0;
		m._GameScreen1.AddComponent<CanvasGroup>();
		// The page buttons get captions, which look then lists among the labels.
		Add<Text>("Text", m._Levels1_10Button.transform).text = "1-10";
		Add<Text>("Text", m._Levels11_20Button.transform).text = "11-20";
		Make("CameraSpawn", null).transform.position = new Vector3(0, 5, -10);
		// Turns the mouse moves that swipe makes into swipe events.
		Make("EasyTouch", null, typeof(EasyTouch));
		// The object was inactive until now, so turning it on wakes MenuManager and PlayButton
		// only after all their fields are filled.
		menu.SetActive(true);
	}

	static Transform Part(MenuManager m, string field)
	{
		// A Layout name that is not a public field of MenuManager makes GetField return null and
		// throws here; a field holding a component gives that component's transform.
		object v = typeof(MenuManager).GetField(field).GetValue(m);
		return (v as GameObject)?.transform ?? ((Component)v).transform;
	}

	/// <summary>
	/// A null parent makes a root object; components are added in the order given.
	/// </summary>
	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent, false);
		foreach (Type t in components)
		{
			g.AddComponent(t);
		}
		return g;
	}

	static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

	static GameObject Label(string name, Transform parent, string text)
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label.gameObject;
	}

	static Motorcycle_Controller Stats(Motorcycle_Controller bike, int i)
	{
		bike.speed = Speeds[i];
		bike.inAirRotationSpeed = Handling[i];
		return bike;
	}

	static GameObject Bike(int i, Transform assets)
	{
		// Tagged Player, which CheckPointController checks on entering objects and the run
		// recorder uses to find the bike.
		GameObject root = Make("Bike" + i, assets, typeof(Rigidbody), typeof(BoxCollider));
		root.tag = "Player";
		Transform t = root.transform;
		Motorcycle_Controller bike = Stats(root.AddComponent<Motorcycle_Controller>(), i);
		bike.body = root.GetComponent<Rigidbody>();
		bike.rider = Add<Rigidbody>("Rider", t);
		bike.spine = Add<Rigidbody>("Spine", bike.rider.transform);
		Add<Rigidbody>("Head", bike.spine.transform);
		// Rider, Spine and Head, the rider itself included, are kinematic, so forces pushed at
		// them leave their velocities unchanged.
		foreach (Rigidbody part in bike.rider.GetComponentsInChildren<Rigidbody>())
		{
			part.isKinematic = true;
		}
		bike.frontFork = Add<Rigidbody>("FrontFork", t);
		bike.rearFork = Add<Rigidbody>("RearFork", t);
		bike.frontWheel = Make("FrontWheel", t, typeof(Rigidbody), typeof(BoxCollider)).GetComponent<Rigidbody>();
		bike.rearWheel = Make("RearWheel", t, typeof(Rigidbody), typeof(BoxCollider)).GetComponent<Rigidbody>();
		bike.dirtParticle = Add<ParticleSystem>("Dirt", t);
		bike.exhaustParticle = Add<ParticleSystem>("Exhaust", t);
		bike._IdleAudio = Add<AudioSource>("IdleAudio", t);
		bike._ThrottleAudio = Add<AudioSource>("ThrottleAudio", t);
		// The anchor on the spine joins the bike's body; Instantiate points connectedBody at the
		// copy's own body.
		bike._Anchors = new[] { Add<ConfigurableJoint>("Anchor", bike.spine.transform) };
		bike._Anchors[0].connectedBody = bike.body;
		bike._Calves = new[] { Add<CharacterJoint>("Calf", bike.rider.transform) };
		return root;
	}

	static GameObject VehicleSelect()
	{
		GameObject g = Make("VehicleSelectController", null);
		// Inactive while built, so the display bikes' controllers are not woken. Build later
		// places it under the _VehicleSelect screen, where it stays off until something turns it
		// on.
		g.SetActive(false);
		Transform t = g.transform;
		VehicleSelectController v = g.AddComponent<VehicleSelectController>();
		v._Vehicles = new GameObject[Speeds.Length];
		for (int i = 0; i < Speeds.Length; i++)
		{
			// Each display bike gets the same speed and handling as the bike prefab of the same
			// index.
			Motorcycle_Controller display = Stats(Add<Motorcycle_Controller>("Vehicle" + i, t), i);
			display.enabled = false;
			v._Vehicles[i] = display.gameObject;
		}
		v.Prices = Prices;
		v.BuyButton = Label("BuyButton", t, "BUY");
		v.PriceText = Add<Text>("PriceText", t);
		v.NoText = Label("NoText", t, "NOT ENOUGH CASH");
		v.WatchAdForCashButton = Label("WatchAdForCashButton", t, "WATCH AD FOR $500");
		v._TopSpeedSlider = Add<Slider>("TopSpeedSlider", t);
		v._HandlingSlider = Add<Slider>("HandlingSlider", t);
		v.ColorToggleGroup = Add<ToggleGroup>("Colours", t);
		foreach (string colour in Colours)
		{
			Add<Toggle>(colour, v.ColorToggleGroup.transform);
		}
		v.MXHelmet = new Material();
		v.MXBody = new Material();
		return g;
	}

	static GameObject Level(int n, Transform assets)
	{
		// Tagged Level. Along x the bike meets the start at 0, the mine at 50, the checkpoint at
		// 100 and the finish at 300.
		GameObject level = Make("Level" + n, assets);
		level.tag = "Level";
		Transform t = level.transform;
		GameObject start = Make("StartPosition", t);
		start.transform.localPosition = new Vector3(0, 1, 0);
		// Only level 2 is mirrored on x and has a StartController on its start point.
		if (n == 2)
		{
			t.localScale = new Vector3(-1, 1, 1);
			start.AddComponent<StartController>();
		}
		// The flag under the checkpoint starts hidden; CheckPointController shows it once the bike
		// is recorded there.
		CheckPointController checkPoint = Make("CheckPoint", t, typeof(BoxCollider), typeof(CheckPointController)).GetComponent<CheckPointController>();
		checkPoint.transform.localPosition = new Vector3(100, 0, 0);
		checkPoint._ReachedMarker = Make("Flag", checkPoint.transform);
		checkPoint._ReachedMarker.SetActive(false);
		Make("Mine", t, typeof(BoxCollider), typeof(MineController)).transform.localPosition = new Vector3(50, 0, 0);
		RigidbodyMoveOnTrigger trigger = Make("RockTrigger", t, typeof(BoxCollider), typeof(RigidbodyMoveOnTrigger)).GetComponent<RigidbodyMoveOnTrigger>();
		trigger._ObjectsToEnable = new[] { Add<Rigidbody>("Rock", trigger.transform) };
		trigger._ObjectsToEnable[0].isKinematic = true;
		Add<SetFogColor>("Fog", t).FogColor = new Color(0.6f, 0.7f, 0.8f);
		Add<Spline>("CameraSpline", t);
		GameObject finish = Make("Finish", t, typeof(BoxCollider));
		finish.tag = "Finish";
		finish.transform.localPosition = new Vector3(300, 0, 0);
		return level;
	}

	public static void Run(string line)
	{
		// Words are split on spaces; blank lines and lines starting with # are skipped without
		// being echoed.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
		{
			return;
		}
		// Every other line is echoed before it runs, so the output reads as a transcript.
		Console.WriteLine("> " + line.Trim());
		try
		{
			switch (w[0])
			{
				// A tap is Mouse0 held for one frame, then one frame released.
				case "tap":
					Hold(KeyCode.Mouse0, Frame);
					break;
				// The press starts at x 100 and is released at x 400. That is 300 pixels, past
				// EasyTouch's 50-pixel swipeLength, so the release raises On_SwipeEnd.
				case "swipe":
					Engine.MousePosition = new Vector3(100, 300, 0);
					Engine.Held.Add(KeyCode.Mouse0);
					Frames(Frame);
					Engine.MousePosition = new Vector3(400, 300, 0);
					Hold(KeyCode.Mouse0, Frame);
					break;
				case "hold":
					// The key is named as a KeyCode member, such as Space, and the time is in
					// seconds.
					Hold(Enum.Parse<KeyCode>(w[1]), Num(w[2]));
					break;
				case "wait":
					Frames(Num(w[1]));
					break;
				case "look":
					Look();
					break;
				case "relaunch":
					Build(true);
					break;
				case "level":
					// Takes the first active level button with that number; a locked button
					// ignores the press, and a number with no button throws.
					Object.FindObjectsOfType<LevelButtonScript>().First(b => b._LevelNumber == int.Parse(w[1])).OnLevelButtonPressed();
					break;
				case "press":
					// The text after the last dot is the method; the part before it names the type
					// and, after a colon, the object.
					int dot = w[1].LastIndexOf('.');
					object target = Target(w[1].Substring(0, dot), out Type type);
					// Takes the first public method with that name and as many parameters as
					// arguments given; each argument is parsed to its parameter's type.
					MethodInfo method = type.GetMethods().First(x => x.Name == w[1].Substring(dot + 1) && x.GetParameters().Length == w.Length - 2);
					method.Invoke(target, method.GetParameters().Select((p, i) => Parse(w[i + 2], p.ParameterType)).ToArray());
					break;
				case "set":
					Set(w[1].Split('.'), w[2]);
					break;
				case "enter":
					GameObject trigger = GameObject.Find(w[1]);
					// A trigger whose collider is off, such as a reached checkpoint, ignores the
					// bike.
					if (trigger.GetComponent<Collider>().enabled)
					{
						// Every MonoBehaviour on that object gets OnTriggerEnter with the current
						// bike's collider.
						trigger.SendMessage("OnTriggerEnter", Motorcycle_Controller.Instance.body.GetComponent<Collider>());
					}
					break;
			}
		}
		catch (Exception e)
		{
			// Reflection wraps a handler's exception, so the inner one is logged. Any failure, a
			// missing argument included, ends only that command.
			Debug.LogException(e.InnerException ?? e);
		}
	}

	static void Frames(float seconds)
	{
		// The seconds round to whole frames, at least one: 0.5 s gives 30 frames and 0.001 s gives
		// one.
		for (int i = Math.Max(1, (int)Math.Round(seconds / Frame)); i > 0; i--)
		{
			Engine.Frame(Frame);
		}
	}

	static void Hold(KeyCode key, float seconds)
	{
		Engine.Held.Add(key);
		Frames(seconds);
		// The key is released and one more frame runs, so the release is seen before the next
		// command.
		Engine.Held.Remove(key);
		Frames(Frame);
	}

	// The first active component of that type (on the named object), or none for a static member.
	static object Target(string spec, out Type type)
	{
		string[] p = spec.Split(':');
		// Types are looked up by simple name, in MenuManager's assembly and then Engine's; the
		// first match wins.
		type = typeof(MenuManager).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()).First(t => t.Name == p[0]);
		// A copy of the out parameter, since a lambda cannot capture one.
		Type wanted = type;
		// Null when no active component matches, which is what a static member needs.
		return Object.FindObjectsOfType<Component>().FirstOrDefault(c => wanted.IsInstanceOfType(c) && (p.Length == 1 || c.name == p[1]));
	}

	static void Set(string[] path, string value)
	{
		// For example, set AdManager.NetworksHaveAds false finds no component, so o stays null and
		// the static field is written.
		object o = Target(path[0], out Type type);
		for (int i = 1; ; i++)
		{
			// Takes the first member with that name; each step before the last reads the value and
			// moves on with its run-time type.
			MemberInfo member = type.GetMember(path[i])[0];
			var field = member as FieldInfo;
			var property = member as PropertyInfo;
			if (i == path.Length - 1)
			{
				object v = Parse(value, field?.FieldType ?? property.PropertyType);
				if (field != null)
				{
					field.SetValue(o, v);
				}
				else
				{
					property.SetValue(o, v);
				}
				return;
			}
			o = field != null ? field.GetValue(o) : property.GetValue(o);
			type = o.GetType();
		}
	}

	static object Parse(string s, Type t)
	{
		// Vectors and rotations are written x,y,z; a rotation's numbers are Euler angles in
		// degrees, so 0,90,0 turns a quarter about y.
		if (t == typeof(Vector3) || t == typeof(Quaternion))
		{
			float[] v = s.Split(',').Select(Num).ToArray();
			return t == typeof(Vector3) ? new Vector3(v[0], v[1], v[2]) : (object)Quaternion.Euler(v[0], v[1], v[2]);
		}
		// Enums are parsed by member name; all else, such as numbers and booleans, goes through
		// Convert with the invariant culture.
		return t.IsEnum ? Enum.Parse(t, s) : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Always reads a dot as the decimal mark, whatever the machine's culture.
	/// </summary>
	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Look()
	{
		MenuManager m = MenuManager.Instance;
		// MenuManager's own GameObject fields: the screens and the parts placed under them.
		var screens = typeof(MenuManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(f => f.FieldType == typeof(GameObject)).Select(f => (GameObject)f.GetValue(m));
		// The g test skips fields that are null or hold a destroyed object.
		Console.WriteLine("  screens: " + string.Join(", ", screens.Where(g => g && g.activeInHierarchy).Select(g => g.name)));
		// Every non-empty Text on an active object, with line breaks turned to spaces.
		Console.WriteLine("  labels: " + string.Join(" | ", Object.FindObjectsOfType<Text>().Where(t => t.text != "").Select(t => t.text.Replace("\n", " "))));
		Console.WriteLine("  sliders: " + string.Join(", ", Object.FindObjectsOfType<Slider>().Select(s => s.value.ToString("0.00", CultureInfo.InvariantCulture))));
		Console.WriteLine("  currency: " + m.Currency);
	}
}
