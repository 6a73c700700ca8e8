// The host's part: lists the scenes Menu and Level_1 and builds each as its scene file would, turns
// the commands read from standard input into the Start button's click and key presses, runs 120
// frames after each and prints the active scene and, in a level, its meters, camera and board.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The scene builders reassign these fields each time their scene loads, so after a reload they
/// point at the new objects.
/// </summary>
public static class Game {
	public static Button StartButton;
	public static Map_Script Map;
	public static Player_Script Player;
	public static Camera_Script Camera;

	static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode> {
		["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow,
		["right"] = KeyCode.RightArrow, ["r"] = KeyCode.R
	};

	public static void Main () {
		Open ();
		Console.WriteLine (Board ());
		for (string line; (line = Console.ReadLine ()) != null;) {
			string command = line.Trim ();
			if (command == "click" || Keys.ContainsKey (command)) {
				Command (command);
				Console.WriteLine (Board ());
			} else if (command != "")
				Console.WriteLine ("unknown command '" + command + "': click, up, down, left, right or r");
		}
	}

	public static void Open () {
		Engine.Scenes ["Menu"] = Menu;
		Engine.Scenes ["Level_1"] = Level_1;
		// LoadScene only queues the name; Menu is built at the end of Run's first frame, and that
		// load destroys whatever an earlier Open left.
		SceneManager.LoadScene ("Menu");
		Run (120);
	}

	public static void Command (string command) {
		if (command == "click") {
			// Once Level_1 has loaded, the menu's button is destroyed, so this check fails and a
			// click does nothing.
			if (StartButton)
				StartButton.onClick.Invoke ();
		} else
			Engine.Press (Keys [command]);
		Run (120);
	}

	public static void Run (int frames) {
		for (int i = 0; i < frames; i++)
			Engine.Frame ();
	}

	public static string Board () {
		string board = SceneManager.GetActiveScene ().name;
		if (board != "Level_1")
			return board;
		board += "  patience " + Player.S_Patience.transform.GetChild (2).GetComponent<Text> ().text
			+ "  joy " + Player.S_Joy.transform.GetChild (2).GetComponent<Text> ().text
			+ "  camera " + Camera.transform.position.x.ToString ("0.00", CultureInfo.InvariantCulture)
			+ " " + Camera.transform.position.z.ToString ("0.00", CultureInfo.InvariantCulture);
		// Rows and columns follow DataFlip, so DataFlop must have at least its shape. Each cell
		// shows the flip map's tile if visible, else, while Map.flip holds, the flop map's, else
		// ".".
		for (int a = 0; a < Map.DataFlip.RowCount (); a++) {
			board += "\n";
			for (int i = 0; i < Map.DataFlip.RowLength (a); i++)
				board += Cell (Map.C_Map [a, i], Map.DataFlip, a, i) ?? (Map.flip ? Cell (Map.D_Map [a, i], Map.DataFlop, a, i) : null) ?? ".";
		}
		return board;
	}

	static string Cell (GameObject tile, ArrayList data, int a, int i) {
		// A missing, destroyed or zero-width tile gives null, so the caller falls through to the
		// other map or "."; otherwise the digit shown comes from the data, not from the tile.
		if (!tile || tile.transform.localScale.x == 0)
			return null;
		return tile == Player.ActualCasilla ? "@" : data.rows [a].row [i].ToString ();
	}

	static void Menu () {
		StartButton = new GameObject ("Start Button").AddComponent<Button> ();
		new GameObject ("Menu").AddComponent<Menu_Script> ().startButton = StartButton;
	}

	static void Level_1 () {
		// The prefab stays outside the scene, so its own Casilla_Sript never starts or updates.
		var casilla = Engine.Prefab ("Casilla");
		casilla.AddComponent<Casilla_Sript> ();
		casilla.AddComponent<Renderer> ().materials = new[] { new Material () };
		casilla.transform.localScale = new Vector3 (1, 0.06781333f, 1);

		var camera = new GameObject ("Main Camera");
		camera.transform.position = new Vector3 (0, 10, 0);
		Map = new GameObject ("Map").AddComponent<Map_Script> ();
		Map.Patience = 14;
		Map.flip = true;
		Map.ForwardStep = 1;
		Map.Step = 0.25f;
		Map.S = new GameObject ("S");
		Map.Casilla = casilla;
		Map.CameraRef = camera.AddComponent<UnityEngine.Camera> ();
		Map.DataFlip = Data ("3124", "1005", "2116", "0000");
		Map.DataFlop = Data ("0000", "0000", "0007", "0021");

		Map.Player = new GameObject ("Player");
		Player = Map.Player.AddComponent<Player_Script> ();
		Player.S_Patience = Slider ("Patience");
		Player.S_Joy = Slider ("Joy");

		Camera = camera.AddComponent<Camera_Script> ();
		Camera.startPosition = new GameObject ("Start Position").transform;
		Camera.endPosition = new GameObject ("End Position").transform;
		Camera.endPosition.position = new Vector3 (3, 0, 3);
	}

	// A slider's children: 0 its background, 1 a fill area holding the fill Image first, 2 a Text.
	static Slider Slider (string name) {
		var slider = new GameObject (name).AddComponent<Slider> ();
		// The order of these parent assignments fixes the child indices read by Board and the
		// tests.
		new GameObject ("Background").transform.parent = slider.transform;
		var fillArea = new GameObject ("Fill Area").transform;
		fillArea.parent = slider.transform;
		new GameObject ("Fill").AddComponent<Image> ().transform.parent = fillArea;
		new GameObject ("Text").AddComponent<Text> ().transform.parent = slider.transform;
		return slider;
	}

	public static ArrayList Data (params string[] rows) {
		// Each character becomes its offset from '0': "3124" gives 3, 1, 2, 4. Nothing limits
		// characters to digits.
		return new ArrayList { rows = Array.ConvertAll (rows, row => new ArrayList.rowData { row = Array.ConvertAll (row.ToCharArray (), cell => cell - '0') }) };
	}
}
