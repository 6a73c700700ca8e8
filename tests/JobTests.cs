// One test a job, each played through the example's own scenes on the stand-in as the example
// plays them, then the rules that the jobs rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The engine's state is static, so tests run one at a time and each starts with Game.Open, whose
/// Menu load destroys what the previous test left.
/// </summary>
public class JobTests {
	/// <summary>
	/// A route to full joy: its 15th command lands on the flip tile, which puts the player on the
	/// flop map, and its last steps onto that map's green tile for the third joy.
	/// </summary>
	static readonly string[] Winning = { "click", "right", "right", "left", "right", "down", "up", "left", "left", "left", "down", "down", "right", "right", "right", "down", "left" };

	static void Play (params string[] commands) {
		Game.Open ();
		foreach (var command in commands)
			Game.Command (command);
	}

	static string Rows () {
		string board = Game.Board ();
		return board.Substring (board.IndexOf ('\n') + 1);
	}

	static Casilla_Sript Tile (int row, int col) {
		return Game.Map.C_Map [row, col].GetComponent<Casilla_Sript> ();
	}

	static Image Fill (Slider slider) {
		// Child 1 is the fill area and its child 0 the fill Image, as Game's Slider builds them.
		return slider.transform.GetChild (1).GetChild (0).GetComponent<Image> ();
	}

	static string Text (Slider slider) {
		return slider.transform.GetChild (2).GetComponent<Text> ().text;
	}

	[Fact]
	public void TheMenusClickLoadsLevel_1 () {
		Game.Open ();
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
		Game.Command ("click");
		Assert.Equal ("Level_1", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void TheLevelIsBuiltFromBothMapsWithTheFlopMapHidden () {
		Play ("click");
		// Zero cells print "." and flop tiles stay hidden. Tile [a, i] sits at x = a + 0.25, z = i
		// + 0.25: [2, 3] gives (2.25, 0, 3.25).
		Assert.Equal ("@124\n1..5\n2116\n....", Rows ());
		var flip = Game.Map.C_Map [2, 3].transform.position;
		Assert.Equal ((2.25f, 0f, 3.25f), (flip.x, flip.y, flip.z));
		Assert.Equal ((Game.Map.C_Map [0, 1], Game.Map.C_Map [1, 0]), (Tile (0, 0).right, Tile (0, 0).down));
		Assert.Equal (Casilla_Sript.type.GREEN, Game.Map.D_Map [3, 2].GetComponent<Casilla_Sript> ().m_type);
		Assert.Same (Game.Map.D_Map [2, 3], Game.Map.Flop_C);
		Assert.Equal ((0.25f, 0.25f), (Game.Player.transform.position.x, Game.Player.transform.position.z));
		// MaxJoy matches the count of 2s over both maps: [0, 2] and [2, 0] here plus [3, 2] in the
		// flop map give 3; the 2-by-5 maps below hold two.
		Assert.Equal ((14, 3), (Game.Player.patience, Game.Player.MaxJoy));

		Game.Open ();
		var level = Engine.Scenes ["Level_1"];
		// The wrapped builder swaps both maps after the level's own objects are made but before
		// their scripts start on the next frame; the board then follows the new 2-by-5 shape.
		Engine.Scenes ["Level_1"] = () => { level (); Game.Map.DataFlip = Game.Data ("31245", "00000"); Game.Map.DataFlop = Game.Data ("00000", "00021"); };
		Game.Command ("click");
		Assert.Equal (("@1245\n.....", 2), (Rows (), Game.Player.MaxJoy));
	}

	[Fact]
	public void EachTileIsColouredByItsTypeInItsOwnMaterial () {
		Play ("click");
		// Digits 3, 1, 2, 4, 5, 6 and the flop map's 7 give yellow, red, green, cyan, magenta,
		// white and white.
		Assert.Equal (new[] { Color.yellow, Color.red, Color.green, Color.cyan, Color.magenta, Color.white, Color.white },
			new[] { Tile (0, 0), Tile (0, 1), Tile (0, 2), Tile (0, 3), Tile (1, 3), Tile (2, 3), Game.Map.Flop_C.GetComponent<Casilla_Sript> () }.Select (tile => tile.Mats [0].color));
		foreach (var move in new[] { "right", "right", "right", "down", "up" })
			Game.Command (move);
		// The used green tile is darkened while the unused one at [2, 0] keeps its green.
		Assert.Equal (new Color (0, 0.3f, 0), Tile (0, 2).Mats [0].color);
		Assert.Equal (Color.green, Tile (2, 0).Mats [0].color);
		Assert.Equal (new Color (0.5f, -0.5f, 0.5f, 0), Tile (1, 3).Mats [0].color);
	}

	[Fact]
	public void AnArrowStepsOntoTheNeighbourKeepingThePlayersHeight () {
		Play ("click");
		// A raised height shows that the step moves x and z only.
		Game.Player.transform.position = new Vector3 (0.25f, 2, 0.25f);
		Game.Command ("right");
		Assert.Same (Game.Map.C_Map [0, 1], Game.Player.ActualCasilla);
		var at = Game.Player.transform.position;
		Assert.Equal ((0.25f, 2f, 1.25f), (at.x, at.y, at.z));
	}

	[Fact]
	public void AStepCostsPatienceGreenGivesJoyAndNeutralGivesTheStepBack () {
		Play ("click", "right");
		// Red costs one patience (14 to 13), green costs one and gives a joy (12, 1), and cyan at
		// [0, 3] leaves patience where it was.
		Assert.Equal ((13, 0), (Game.Player.patience, Game.Player.joy));
		Game.Command ("right");
		Assert.Equal ((12, 1), (Game.Player.patience, Game.Player.joy));
		Game.Command ("right");
		Assert.Equal ((12, 1), (Game.Player.patience, Game.Player.joy));
	}

	[Fact]
	public void ARedTileLeftBehindCollapses () {
		Play ("click", "right", "right");
		Assert.True (Tile (0, 1).fade);
		Assert.Equal (0f, Tile (0, 1).transform.localScale.x);
	}

	[Fact]
	public void ARefillTileBringsBackTheFadedTiles () {
		Play ("click", "right", "right", "right", "down");
		Assert.False (Tile (0, 1).fade);
		Assert.Equal ((1f, 0.06781333f), (Tile (0, 1).transform.localScale.x, Tile (0, 1).transform.localScale.y));
	}

	[Fact]
	public void TheFlipTileSwapsToTheSecondMap () {
		Play (Winning.Take (15).ToArray ());
		Assert.Equal ("....\n....\n...@\n..21", Rows ());
		Assert.Same (Game.Map.Flop_C, Game.Player.ActualCasilla);
	}

	[Fact]
	public void TheMetersShowPatienceAndJoy () {
		Play ("click");
		Assert.Equal ((Color.green, new Color (0, 0, 0, 0)), (Fill (Game.Player.S_Patience).color, Fill (Game.Player.S_Joy).color));
		Game.Command ("right");
		Game.Command ("right");
		Assert.Equal (("12", "1"), (Text (Game.Player.S_Patience), Text (Game.Player.S_Joy)));
		Assert.InRange (Game.Player.S_Patience.value, 11.99f, 12.01f);
		Assert.InRange (Game.Player.S_Joy.value, 0.99f, 1.01f);
		// The patience fill's green matches the fraction left: 12 of 14.
		Assert.Equal (12 / 14f, Fill (Game.Player.S_Patience).color.g, 4);
		Assert.Equal (new Color (0.8962264f, 0.139507f, 0.8846552f, 1.0f), Fill (Game.Player.S_Joy).color);
	}

	[Fact]
	public void FullJoyAsksForLevel_2WhichTheBuildRefuses () {
		var log = new StringWriter ();
		Console.SetOut (log);
		Play (Winning);
		Assert.Contains ("scene 'Level_2' can't be loaded", log.ToString ());
		Assert.Equal (("Level_1", 3), (SceneManager.GetActiveScene ().name, Game.Player.joy));
		Assert.Equal ((" ", 14f, Color.yellow), (Text (Game.Player.S_Patience), Game.Player.S_Patience.value, Fill (Game.Player.S_Patience).color));
	}

	[Fact]
	public void EmptyPatienceReloadsTheLevel () {
		Play ("click", "right", "right");
		var player = Game.Player;
		// Each pair costs one patience: cyan gives its step back and the already-used green tile
		// just costs its step, so 12 pairs take patience from 12 to 0 and reload the level.
		for (int i = 0; i < 12; i++) {
			Game.Command ("right");
			Game.Command ("left");
		}
		Assert.NotSame (player, Game.Player);
		Assert.Equal (14, Game.Player.patience);
	}

	[Fact]
	public void RReloadsTheLevel () {
		Play ("click", "right");
		var player = Game.Player;
		Game.Command ("r");
		Assert.NotSame (player, Game.Player);
		Assert.Equal (("Level_1", 14), (SceneManager.GetActiveScene ().name, Game.Player.patience));
	}

	[Fact]
	public void TheCameraMovesToItsEndOver100Frames () {
		Game.Open ();
		Game.StartButton.onClick.Invoke ();
		// The first frame builds Level_1 at its end and the second starts its scripts, and the
		// camera still reads x 0; 99 more frames bring it to its end.
		Game.Run (2);
		Assert.Equal (0f, Game.Camera.transform.position.x);
		Game.Run (99);
		var at = Game.Camera.transform.position;
		Assert.Equal ((3f, 10f, 3f), (MathF.Round (at.x, 2), at.y, MathF.Round (at.z, 2)));
	}

	[Fact]
	public void AnArrowTowardNoTileOrAFadedOneDoesNothing () {
		Play ("click", "up");
		Assert.Equal ((Game.Map.C_Map [0, 0], 14), (Game.Player.ActualCasilla, Game.Player.patience));
		Game.Command ("right");
		Game.Command ("right");
		Game.Command ("left");
		Assert.Equal ((Game.Map.C_Map [0, 2], 12), (Game.Player.ActualCasilla, Game.Player.patience));
	}

	[Fact]
	public void GreenAndRefillTilesWorkTheFirstTimeOnly () {
		Play ("click", "right", "right", "right", "left");
		Assert.Equal ((11, 1), (Game.Player.patience, Game.Player.joy));
		foreach (var move in new[] { "right", "down", "up", "left", "left", "right", "right", "down" })
			Game.Command (move);
		Assert.True (Tile (0, 1).fade);
	}

	[Fact]
	public void TheFlopTileSwapsBack () {
		Play (Winning.Take (16).Append ("up").ToArray ());
		Assert.Equal ("3.24\n...5\n2..@\n....", Rows ());
		Assert.Same (Game.Map.Flip_C, Game.Player.ActualCasilla);
	}

	[Fact]
	public void AMoveThatFillsJoyAsPatienceRunsOutWins () {
		Play (Winning.Take (16).ToArray ());
		var player = Game.Player;
		// With one patience left, the winning step empties patience and fills joy at once; the
		// same Player stays, so no reload happened.
		player.patience = 1;
		Game.Command ("left");
		Assert.Same (player, Game.Player);
		Assert.Equal ((0, 3), (Game.Player.patience, Game.Player.joy));
	}
}
