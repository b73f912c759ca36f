// The start: does the engine's part for the game's scripts. It builds each scene's objects when the
// scene is loaded, runs a frame after each command read from standard input, delivers button clicks
// and trigger entries, and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// scene holds the name of the scene Build last built; Show prints it and tests compare it after a
/// command to see which scene a button opened.
/// </summary>
public static class Host {
	public static string scene;
	/// <summary>
	/// objects lists, in creation order, the objects that Make created for the current scene. Build
	/// clears it, and both the enter lookup and Show search only this list, so objects that the
	/// scripts create themselves never appear there.
	/// </summary>
	static List<GameObject> objects = new List<GameObject> ();

	static void Main () {
		Load ("Menu");
		Console.WriteLine (Show ());
		string line;
		// The loop ends at end of input, or just after the quit command has run and its state has
		// been printed, because the break comes after the print.
		while ((line = Console.ReadLine ()) != null) {
			Do (line);
			Console.WriteLine (Show ());
			if (line.Trim () == "MenuManager.Game_Quit")
				break;
		}
	}

	/// <summary>Loads a scene, as the player starts in one, and runs its first frame.</summary>
	public static void Load (string name) {
		// Removing before adding keeps exactly one Build subscription, however often Load is
		// called; otherwise each scene would be built once per earlier Load.
		SceneManager.sceneLoaded -= Build;
		SceneManager.sceneLoaded += Build;
		SceneManager.LoadScene (name);
		// LoadScene has already cleared the old objects and built the new ones through Build, so
		// this frame runs their Awake and Start.
		Engine.Frame (0.1f);
	}

	/// <summary>One command: `Script.Method [argument]`, `enter NAME` or `wait SECONDS`.</summary>
	public static void Do (string command) {
		var words = command.Trim ().Split (' ');
		if (words[0] == "wait") {
			// Each 0.1 s of waiting is one frame: "wait 3.5" gives Round(35) = 35 frames, and
			// "wait 0.04" rounds to none. A missing number makes words[1] throw.
			for (int i = (int) Math.Round (float.Parse (words[1], CultureInfo.InvariantCulture) * 10); i > 0; i--)
				Engine.Frame (0.1f);
			return;
		}
		if (words[0] == "enter") {
			// Only the active vehicle's Underside is active, so the first tagged object found is
			// the one belonging to the vehicle in play.
			var underside = GameObject.FindGameObjectWithTag ("Underside");
			// Picks the first listed object with that name that is active and has an enabled
			// BoxCollider; its scripts then receive OnTriggerEnter with the underside's collider.
			var trigger = objects.FirstOrDefault (t => t.name == words[1] && t.activeInHierarchy && t.GetComponent<BoxCollider> ()?.enabled == true);
			if (underside == null || trigger == null)
				Console.WriteLine ("no " + words[1] + " to enter");
			else
				trigger.SendMessage ("OnTriggerEnter", underside.GetComponent<Collider> ());
		} else {
			var name = words[0].Split ('.');
			// The command splits into a type and a method, so "GameManager._Pause" looks up the
			// type GameManager in the game's assembly. FindObjectOfType is called through
			// reflection because the type is known only at run time.
			var type = typeof (GameManager).Assembly.GetType (name[0]);
			var script = type == null ? null : typeof (UnityEngine.Object).GetMethod ("FindObjectOfType").MakeGenericMethod (type).Invoke (null, null);
			// GetMethod without binding flags finds public methods only, and throws
			// AmbiguousMatchException if the name is overloaded.
			var method = script?.GetType ().GetMethod (name[name.Length - 1]);
			if (method == null)
				Console.WriteLine ("no button " + words[0]);
			else
				method.Invoke (script, BindingFlags.DoNotWrapExceptions, null, words.Skip (1).ToArray (), null);
		}
		// The frame after enter or a click runs the effects, such as coroutine steps, Updates and
		// the Awake and Start of a newly loaded scene.
		Engine.Frame (0.1f);
	}

	/// <summary>The scene, its active texts and buttons, and in an episode the timer and the arrow's stop.</summary>
	public static string Show () {
		var live = objects.Where (o => o.activeInHierarchy).ToList ();
		var lines = new List<string> { "== " + scene };
		lines.AddRange (live.Select (o => o.GetComponent<Text> ()).Where (t => t != null).Select (t => $"  {t.name}: {t.text}"));
		// Buttons that are not interactable are marked "(locked)". Texts come first, then buttons,
		// each in Make order.
		lines.AddRange (live.Select (o => o.GetComponent<Button> ()).Where (b => b != null).Select (b => $"  [{b.name}]" + (b.interactable ? "" : " (locked)")));
		var time = UnityEngine.Object.FindObjectOfType<TimeScript> ();
		var arrow = UnityEngine.Object.FindObjectOfType<LookTar> ();
		if (time != null)
			lines.Add ($"  timer {time.time:0.0}, arrow at {arrow._Tar?.parent.name}");
		return string.Join ("\n", lines);
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true) {
		var o = new GameObject (name);
		if (parent != null)
			o.transform.parent = parent.transform;
		// A child made under an inactive parent stays inactive in the hierarchy even when its own
		// flag is true.
		o.SetActive (active);
		objects.Add (o);
		return o;
	}

	static Text Text (string name, GameObject parent = null, string text = "") {
		var t = Make (name, parent).AddComponent<Text> ();
		t.text = text;
		return t;
	}

	static Button Button (string name, bool interactable = true, GameObject parent = null) {
		var b = Make (name, parent).AddComponent<Button> ();
		b.interactable = interactable;
		return b;
	}

	// The six vehicles in garage order, the first active.
	static GameObject Vehicles (string name, bool firstActive) {
		var row = Make (name);
		for (int i = 0; i < 6; i++)
			Make ("AutoMobile" + i, row, firstActive && i == 0).transform.position = new Vector3 (i * 10, 0, 0);
		return row;
	}

	// Stops with children 0..5, each at the stop's place; child `trigger` is the parking trigger.
	static GameObject Stops (string name, int count, int trigger, string triggerName, GameObject hud, GameObject map, GameObject traffic) {
		var row = Make (name);
		for (int i = 0; i < count; i++) {
			// Every stop starts inactive, and all six of its children share one spot. For stop i
			// the spot is x = 40 - i*10 and z = 60 + trigger*20: pickup stop 2 with trigger 3 lies
			// at (20, 0, 120).
			var stop = Make (name + i, row, false);
			for (int c = 0; c < 6; c++)
				Make (c == trigger ? triggerName : "Part" + c, stop).transform.position = new Vector3 (40 - i * 10, 0, 60 + trigger * 20);
			var t = stop.transform.GetChild (trigger).gameObject;
			// Only the trigger child gets a ParkingManager wired to the scene's HUD, Map and
			// Traffic, plus the BoxCollider that enter requires.
			var parking = t.AddComponent<ParkingManager> ();
			parking.Hud = hud;
			parking.Map = map;
			parking.Traffic = traffic;
			t.AddComponent<BoxCollider> ();
		}
		return row;
	}

	static void Build (string name) {
		scene = name;
		// Build handles sceneLoaded, which fires after the engine has cleared its registry, so
		// this list is cleared to match.
		objects.Clear ();
		switch (name) {
		case "Menu":
			Make ("Menu").AddComponent<MenuManager> ()._Loading = Make ("Loading", null, false);
			break;
		case "Garage":
			var garage = Make ("Garage").AddComponent<Garage_Manager> ();
			garage.cameraclose = Make ("CameraClose");
			garage._Loading = Make ("Loading", null, false);
			garage._TotalEarning = Text ("_TotalEarning");
			garage._TotalEarning.gameObject.AddComponent<Animation> ();
			garage._Curent_Auto_Price = Text ("_Curent_Auto_Price");
			garage._Buy = Button ("_Buy").gameObject;
			garage._Next = Button ("_Next").gameObject;
			garage._Container = Vehicles ("_Container", true);
			var selection = Make ("Selection").AddComponent<MySelectionScript> ();
			selection.Container = Vehicles ("Container", true);
			selection.AutoPrice = Text ("AutoPrice");
			selection._Buy = Button ("Buy").gameObject;
			// Unlike the Buy button, _Next here stores the Button component itself, and it starts
			// locked.
			selection._Next = Button ("Next", false);
			break;
		case "EpisodeSelection":
			var episodes = Make ("EpisodeSelection").AddComponent<LevelSelectionManager> ();
			episodes._Loading = Make ("Loading", null, false);
			episodes._Episode_Container = Make ("Episodes");
			for (int i = 1; i <= 20; i++)
				Button ("Episode" + i, false, episodes._Episode_Container);
			break;
		// Both names build the same episode scene.
		case "temp":
		case "Episode1":
			var hud = Make ("HUD");
			hud.AddComponent<Rotation> ();
			for (int i = 0; i < 18; i++)
				Make ("Hud" + i, hud, i != 17);
			var map = Make ("Map");
			var traffic = Make ("Traffic");
			Make ("Control").tag = "control";
			Make ("Arrow").AddComponent<LookTar> ();
			Make ("Timer").AddComponent<TimeScript> ().time = 120;
			var limitOut = Make ("LimitOut");
			limitOut.AddComponent<LimitOut> ();
			limitOut.AddComponent<BoxCollider> ();
			var game = Make ("GameManager").AddComponent<GameManager> ();
			game.horn = new AudioClip { name = "horn" };
			game._Pause_Screen = Make ("PauseScreen", null, false);
			game.Loading = Make ("Loading", null, false);
			// Each vehicle: a root with a Rigidbody and ten parts; its underside two levels below.
			game._Limos = Vehicles ("_Limos", false);
			foreach (var limo in Enumerable.Range (0, 6).Select (i => game._Limos.transform.GetChild (i).gameObject)) {
				limo.AddComponent<Rigidbody> ();
				for (int c = 0; c < 10; c++)
					Make ("Part" + c, limo);
				// Child 0 is Part0, so the underside sits at vehicle → Part0 → Underside, and it
				// stays inactive until its vehicle is activated.
				var underside = Make ("Underside", limo.transform.GetChild (0).gameObject);
				underside.tag = "Underside";
				underside.AddComponent<BoxCollider> ();
			}
			// There are ten pickup stops whose trigger child 3 is named Parking, and two drop
			// stops whose trigger child 4 is named ParkingDrop.
			game._Pickup_Stops = Stops ("PickupStop", 10, 3, "Parking", hud, map, traffic);
			game._Drop_Stops = Stops ("DropStop", 2, 4, "ParkingDrop", hud, map, traffic);
			break;
		case "GameOver":
			var over = Make ("GameOver").AddComponent<GameOver> ();
			over.Loading = Make ("Loading", null, false);
			over.Next = Button ("Next", false);
			over._Total_Earning = Text ("_Total_Earning");
			over.Earning = Text ("Earning");
			over._Episode_Completed = Make ("_Episode_Completed", null, false);
			Text ("Completed", over._Episode_Completed, "Episode completed");
			over._Episode_Failed = Make ("_Episode_Failed", null, false);
			Text ("Failed", over._Episode_Failed, "Episode failed");
			break;
		}
	}
}
