/*
 * Builds the level from two integer grids: DataFlip becomes the visible tile grid C_Map and, when
 * flip is set, DataFlop becomes a second grid D_Map whose tiles start at zero scale. Start seeds
 * the player's patience, sizes both arrays and calls Draw, which instantiates the tile prefab for
 * each non-empty cell, records the START, FLIP and FLOP tiles, and ends with Connect, which wires
 * each tile to its grid neighbours and the player. Redraw, called by a REFILL tile, grows back
 * collapsed tiles of whichever grid the player is on.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Map_Script : MonoBehaviour {

	public Camera CameraRef;

	/// <summary>
	/// Seeds both the player's current and maximum patience in Start.
	/// </summary>
	public int Patience = 20;

	/// <summary>
	/// Grid codes read by Draw; rows may differ in length, and cells past the end of a short row
	/// stay null.
	/// </summary>
	public ArrayList DataFlip;
	public ArrayList DataFlop;

	/// <summary>
	/// When false, DataFlop is ignored and D_Map stays null.
	/// </summary>
	public bool flip;

	/// <summary>
	/// Spacing between cells, with Step offsetting every cell by a fraction of a cell; Draw shows a
	/// worked position.
	/// </summary>
	public float ForwardStep = 1;
	public float Step = 0.25f;

	public GameObject S;
	public GameObject Casilla;

	public int[,] B_Map;

	/// <summary>
	/// C_Map holds the first grid's tiles and D_Map the second's, both indexed [row, column] and
	/// null where a cell is empty.
	/// </summary>
	internal GameObject[,] C_Map;
	internal GameObject[,] D_Map;

	GameObject tempGo;
	/// <summary>
	/// Flip_C is the first grid's FLIP tile and Flop_C the second grid's FLOP tile; the flip
	/// methods move the player onto them, and if a grid has several, the last one drawn wins.
	/// </summary>
	internal GameObject Flip_C;
	internal GameObject Flop_C;
	public GameObject Player;

	void Start () {

		Player.GetComponent<Player_Script> ().patience = Patience;
		Player.GetComponent<Player_Script> ().Maxpatience = Patience;

		// Width is the longest row, so the array stays rectangular for jagged data; an empty rows
		// array makes LINQ Max throw.
		C_Map = new GameObject[DataFlip.RowCount(), DataFlip.rows.Max(r => r.row.Length)];	
		if (flip){
			// D_Map is sized from DataFlop, but Draw indexes it with DataFlip's rows and columns,
			// so DataFlop needs at least as many rows, each at least as long as its DataFlip
			// counterpart.
			D_Map = new GameObject[DataFlop.RowCount(), DataFlop.rows.Max(r => r.row.Length)];
		}

		// Draw needs both arrays allocated first.
		Draw ();
	}
	
	void Update () {

	}
		
	public void Redraw(){		
		// Map_Flip is true while the player is on the first grid (TestFlop sets it), so only that
		// grid's faded tiles expand.
		if (Player.GetComponent<Player_Script> ().Map_Flip) {
			for (int a = 0; a < C_Map.GetLength (0); a++) {
				for (int i = 0; i < C_Map.GetLength (1); i++) {
					if (C_Map [a, i]) {
						if (C_Map [a, i].GetComponent<Casilla_Sript> ().fade) {
							C_Map [a, i].GetComponent<Casilla_Sript> ().ExpandF ();
						}
					}
				}
			}
		}
		else{
			for (int s = 0; s < D_Map.GetLength (0); s++) {
				for (int t = 0; t < D_Map.GetLength (1); t++) {
					if (D_Map [s, t]) {
						if (D_Map [s, t].GetComponent<Casilla_Sript> ().fade) {
							D_Map [s, t].GetComponent<Casilla_Sript> ().ExpandF ();
						}
					}
				}
			}
		}


		// The player's LastCasilla is expanded too, whether or not it was faded.
		Player.GetComponent<Player_Script> ().LastCasilla.GetComponent<Casilla_Sript> ().ExpandF ();
	}


	/// <summary>
	/// Cell codes: 0 empty, 1 RED, 2 GREEN, 3 START, 4 NEUTRAL, 5 REFILL, 6 FLIP in the first grid
	/// and 7 FLOP in the second. Any other code matches no case and leaves the cell unset, so a 7
	/// in DataFlip or a 6 in DataFlop makes no tile.
	/// </summary>
	public void Draw(){
		for (int a = 0; a < DataFlip.RowCount(); a++) {
			for (int i = 0; i < DataFlip.RowLength(a); i++) {
				switch (DataFlip.rows [a].row [i]) {
				case 0:
					C_Map[a, i] = null;
					break;
				case 1:
					tempGo = (GameObject)Instantiate (Casilla, Vector3.zero, Quaternion.identity);
					tempGo.transform.parent = transform;

					// Rows run along x and columns along z: with ForwardStep 1 and Step 0.25, row
					// 2 column 3 lands at S plus (2.25, 0, 3.25).
					tempGo.transform.position = new Vector3(S.transform.position.x + ForwardStep * (a +  Step), S.transform.position.y , S.transform.position.z + ForwardStep * (i + Step));

					tempGo.GetComponent<Casilla_Sript> ().MAP_Flip_Ref = this;
					tempGo.GetComponent<Casilla_Sript> ().m_type = Casilla_Sript.type.RED;

					C_Map[a, i] = tempGo;
					break;

				case 2:
					// Each GREEN cell in either grid raises the player's MaxJoy by one.
					Player.GetComponent<Player_Script> ().MaxJoy ++;
					tempGo = (GameObject)Instantiate (Casilla, Vector3.zero, Quaternion.identity);
					tempGo.transform.parent = transform;

					tempGo.transform.position = new Vector3(S.transform.position.x + ForwardStep * (a +  Step), S.transform.position.y , S.transform.position.z + ForwardStep * (i + Step));

					tempGo.GetComponent<Casilla_Sript> ().MAP_Flip_Ref = this;
					tempGo.GetComponent<Casilla_Sript> ().m_type = Casilla_Sript.type.GREEN;

					C_Map[a, i] = tempGo;
					break;

				case 3:
					tempGo = (GameObject)Instantiate (Casilla, Vector3.zero, Quaternion.identity);
					tempGo.transform.parent = transform;

					tempGo.transform.position = new Vector3(S.transform.position.x + ForwardStep * (a +  Step), S.transform.position.y , S.transform.position.z + ForwardStep * (i + Step));

					tempGo.GetComponent<Casilla_Sript> ().MAP_Flip_Ref = this;

					// Only the first grid's START moves the player and becomes its current tile;
					// with several START cells, the last drawn wins.
					Player.transform.position = tempGo.transform.position;
					Player.GetComponent<Player_Script> ().ActualCasilla = tempGo;

					tempGo.GetComponent<Casilla_Sript> ().m_type = Casilla_Sript.type.START;

					C_Map[a, i] = tempGo;
					break;

				case 4:
					tempGo = (GameObject)Instantiate (Casilla, Vector3.zero, Quaternion.identity);
					tempGo.transform.parent = transform;

					tempGo.transform.position = new Vector3(S.transform.position.x + ForwardStep * (a +  Step), S.transform.position.y , S.transform.position.z + ForwardStep * (i + Step));
					
					tempGo.GetComponent<Casilla_Sript> ().MAP_Flip_Ref = this;
					tempGo.GetComponent<Casilla_Sript> ().m_type = Casilla_Sript.type.NEUTRAL;

					C_Map[a, i] = tempGo;
					break;

				case 5:
					tempGo = (GameObject)Instantiate (Casilla, Vector3.zero, Quaternion.identity);
					tempGo.transform.parent = transform;

					tempGo.transform.position = new Vector3(S.transform.position.x + ForwardStep * (a +  Step), S.transform.position.y , S.transform.position.z + ForwardStep * (i + Step));

					tempGo.GetComponent<Casilla_Sript> ().MAP_Flip_Ref = this;
					tempGo.GetComponent<Casilla_Sript> ().m_type = Casilla_Sript.type.REFILL;

					C_Map[a, i] = tempGo;
					break;

				case 6:
					tempGo = (GameObject)Instantiate (Casilla, Vector3.zero, Quaternion.identity);
					tempGo.transform.parent = transform;

					tempGo.transform.position = new Vector3(S.transform.position.x + ForwardStep * (a +  Step), S.transform.position.y , S.transform.position.z + ForwardStep * (i + Step));

					tempGo.GetComponent<Casilla_Sript> ().MAP_Flip_Ref = this;

					Flip_C = tempGo;

					tempGo.GetComponent<Casilla_Sript> ().m_type = Casilla_Sript.type.FLIP;

					C_Map[a, i] = tempGo;
					break;
				}

				// The second grid is read at the same [a, i] as the first, so its tiles sit
				// exactly over the first grid's cells.
				if (flip) {
					switch (DataFlop.rows [a].row [i]) {
					case 0:
						D_Map[a, i] = null;
						break;

					case 1:
						tempGo = (GameObject)Instantiate (Casilla, Vector3.zero, Quaternion.identity);
						tempGo.transform.parent = transform;

						tempGo.transform.position = new Vector3(S.transform.position.x + ForwardStep * (a +  Step), S.transform.position.y , S.transform.position.z + ForwardStep * (i + Step));

						tempGo.GetComponent<Casilla_Sript> ().m_type = Casilla_Sript.type.RED;

						// Second-grid tiles start at zero scale and stay invisible until a FLIP
						// tile runs Show on them.
						tempGo.transform.localScale = Vector3.zero;

						tempGo.GetComponent<Casilla_Sript> ().MAP_Flip_Ref = this;

						D_Map[a, i] = tempGo;
						break;

					case 2:
						Player.GetComponent<Player_Script> ().MaxJoy ++;
						tempGo = (GameObject) Instantiate (Casilla, Vector3.zero, Quaternion.identity);
						tempGo.transform.parent = transform;

						tempGo.transform.position = new Vector3(S.transform.position.x + ForwardStep * (a +  Step), S.transform.position.y , S.transform.position.z + ForwardStep * (i + Step));

						tempGo.GetComponent<Casilla_Sript> ().m_type = Casilla_Sript.type.GREEN;

						tempGo.transform.localScale = Vector3.zero;

						tempGo.GetComponent<Casilla_Sript> ().MAP_Flip_Ref = this;

						D_Map[a, i] = tempGo;
						break;

					case 3:
						tempGo = (GameObject) Instantiate (Casilla, Vector3.zero, Quaternion.identity);
						tempGo.transform.parent = transform;

						tempGo.transform.position = new Vector3(S.transform.position.x + ForwardStep * (a +  Step), S.transform.position.y , S.transform.position.z + ForwardStep * (i + Step));

						tempGo.GetComponent<Casilla_Sript> ().m_type = Casilla_Sript.type.START;

						tempGo.transform.localScale = Vector3.zero;

						tempGo.GetComponent<Casilla_Sript> ().MAP_Flip_Ref = this;

						D_Map[a, i] = tempGo;
						break;

					case 4:
						tempGo = (GameObject)Instantiate (Casilla, Vector3.zero, Quaternion.identity);
						tempGo.transform.parent = transform;

						tempGo.transform.position = new Vector3(S.transform.position.x + ForwardStep * (a +  Step), S.transform.position.y , S.transform.position.z + ForwardStep * (i + Step));

						tempGo.GetComponent<Casilla_Sript> ().m_type = Casilla_Sript.type.NEUTRAL;

						tempGo.transform.localScale = Vector3.zero;

						tempGo.GetComponent<Casilla_Sript> ().MAP_Flip_Ref = this;

						D_Map[a, i] = tempGo;
						break;

					case 5:
						tempGo = (GameObject)Instantiate (Casilla, Vector3.zero, Quaternion.identity);
						tempGo.transform.parent = transform;

						tempGo.transform.position = new Vector3(S.transform.position.x + ForwardStep * (a +  Step), S.transform.position.y , S.transform.position.z + ForwardStep * (i + Step));

						tempGo.GetComponent<Casilla_Sript> ().m_type = Casilla_Sript.type.REFILL;

						tempGo.transform.localScale = Vector3.zero;

						tempGo.GetComponent<Casilla_Sript> ().MAP_Flip_Ref = this;

						D_Map[a, i] = tempGo;
						break;

					case 7:
						tempGo = (GameObject)Instantiate (Casilla, Vector3.zero, Quaternion.identity);
						tempGo.transform.parent = transform;

						tempGo.transform.position = new Vector3(S.transform.position.x + ForwardStep * (a +  Step), S.transform.position.y , S.transform.position.z + ForwardStep * (i + Step));

						tempGo.GetComponent<Casilla_Sript> ().m_type = Casilla_Sript.type.FLOP;

						tempGo.transform.localScale = Vector3.zero;
						tempGo.GetComponent<Casilla_Sript> ().MAP_Flip_Ref = this;

						Flop_C = tempGo;

						D_Map[a, i] = tempGo;
						break;
					}
				}
			}
		}

		// Connect runs last because tiles link to neighbours at later indices, which must already
		// exist.
		Connect ();
	}

	/// <summary>
	/// Links each tile to the tiles one row above and below (up, down) and one column left and
	/// right; border tiles get no link past the edge, and a link to an empty cell is null.
	/// </summary>
	void Connect(){
		for (int a = 0; a < C_Map.GetLength (0); a++) {
			for (int i = 0; i < C_Map.GetLength (1); i++) {
				if (C_Map [a, i]) {
					// Each tile gets the player reference that OnEnter and the flip methods use.
					C_Map [a, i].GetComponent<Casilla_Sript> ().Player = Player;
					if (a > 0) {
						C_Map [a, i].GetComponent<Casilla_Sript> ().up = C_Map [a-1, i];
					} if (i > 0) {
						C_Map [a, i].GetComponent<Casilla_Sript> ().left = C_Map [a, i-1];
					} if (i < C_Map.GetLength (1) - 1) {
						C_Map [a, i].GetComponent<Casilla_Sript> ().right = C_Map [a, i+1];
					} if (a < C_Map.GetLength (0) - 1) {
						C_Map [a, i].GetComponent<Casilla_Sript> ().down = C_Map [a+1, i];
					}
				}
			}
		}

		// The second grid is wired the same way but only within itself, so the two grids never
		// link to each other.
		if (flip) {
			for (int s = 0; s < D_Map.GetLength (0); s++) {
				for (int t = 0; t < D_Map.GetLength (1); t++) {
					if (D_Map [s, t]) {
						D_Map [s, t].GetComponent<Casilla_Sript> ().Player = Player;
						if (s > 0) {
							D_Map [s, t].GetComponent<Casilla_Sript> ().up = D_Map [s - 1, t];
						}
						if (t > 0) {
							D_Map [s, t].GetComponent<Casilla_Sript> ().left = D_Map [s, t - 1];
						}
						if (t < D_Map.GetLength (1) - 1) {
							D_Map [s, t].GetComponent<Casilla_Sript> ().right = D_Map [s, t + 1];
						}
						if (s < D_Map.GetLength (0) - 1) {
							D_Map [s, t].GetComponent<Casilla_Sript> ().down = D_Map [s + 1, t];
						}
					}
				}
			}
		}
	}
}
