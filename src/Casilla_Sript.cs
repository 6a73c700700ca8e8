/*
 * One floor tile: it colours its own material by type, changes the player's joy and patience when
 * stepped on or off, and animates itself in and out by scaling. Map_Script creates each tile and
 * sets its type, map reference, player and neighbours, and OnEnter and OnLeave apply the tile's
 * effects. FLIP and FLOP tiles swap the player between the map's two grids by hiding every tile of
 * one grid and showing every tile of the other. The fade, hide and collapsefade flags let one
 * animation cancel, or be kept from, another on the same tile.
 */
using UnityEngine;
using System.Collections;

public class Casilla_Sript : MonoBehaviour {

	public GameObject left;
	public GameObject right;
	public GameObject up;
	public GameObject down;
    public GameObject Player;

	public Material[] Mats;
	public type m_type = type.RED;
	internal Map_Script MAP_Flip_Ref;

	int mod;

	bool Waste;
	bool hide;
	bool redraw;
	/// <summary>
	/// Set when a RED tile collapses on leave; Redraw re-expands tiles with it set, and the flip
	/// methods skip them so collapsed tiles stay gone.
	/// </summary>
	internal bool fade;
	bool collapsefade;

	/// <summary>
	/// Never assigned, so every animation below starts its progress at 0.
	/// </summary>
	float a;

	public enum type
	{
		GREEN,
		RED,
		START,
		NEUTRAL,
		REFILL,
		FLIP,
		FLOP
	}

	/// <summary>
	/// Writes the type's colour into the first material taken in Start; FLIP and FLOP share white.
	/// </summary>
	void ColorM(){
		switch (m_type) {
		case type.RED:
			Mats[0].color = Color.red;
			break;
		case type.GREEN:
			Mats[0].color = Color.green;
			break;
		case type.START:
			Mats[0].color = Color.yellow;
			break;
		case type.NEUTRAL:
			Mats[0].color = Color.cyan;
			break;
		case type.REFILL:
			Mats[0].color = Color.magenta;
			break;
		case type.FLIP:
			Mats[0].color = Color.white;
			break;
		case type.FLOP:
			Mats[0].color = Color.white;
			break;
		}
	}

	void Start () {
		// Renderer.materials hands back per-renderer material instances, so recolouring one tile
		// leaves the others alone.
		Mats = GetComponent<Renderer>().materials;
		ColorM ();
	}
	
	void Update () {

	}

	/// <summary>
	/// Every entry costs one patience after the type's effect, so NEUTRAL nets zero and every other
	/// type nets minus one.
	/// </summary>
	public void OnEnter(){
		switch (m_type) {
		case type.RED:
			break;
		case type.GREEN:
			// Waste makes a GREEN tile pay joy only on its first entry.
			if (!Waste) {
				Waste = true;
				Player.GetComponent<Player_Script>().joy++;
			}
			break;
		case type.START:
			break;
		case type.NEUTRAL:
			Player.GetComponent<Player_Script>().patience ++;
			break;
		case type.REFILL:
			// redraw limits each REFILL tile to one Redraw of the map.
			if (!redraw) {
				redraw = true;
				new WaitForSeconds(1);
				MAP_Flip_Ref.Redraw ();
			}
			break;
		case type.FLIP:
			TestFlip ();
			break;
		case type.FLOP:
			TestFlop (); 
			break;
		}
		Player.GetComponent<Player_Script>().patience --;
	}

	/// <summary>
	/// Puts the player on the second grid's FLOP tile, then shrinks away every first-grid tile and
	/// grows every second-grid tile, skipping tiles marked fade.
	/// </summary>
	void TestFlip(){

		Player.GetComponent<Player_Script> ().ActualCasilla = MAP_Flip_Ref.Flop_C;
		Player.GetComponent<Player_Script> ().Map_Flip = false;

		for (int i = 0; i < MAP_Flip_Ref.C_Map.GetLength (0); i++) {
			for (int s = 0; s < MAP_Flip_Ref.C_Map.GetLength (1); s++) {
				if (MAP_Flip_Ref.C_Map [i, s]) {
					if (!MAP_Flip_Ref.C_Map [i, s].GetComponent<Casilla_Sript> ().fade) {
						// The coroutine is started on the target tile's own component, so it
						// belongs to that tile rather than this one.
						MAP_Flip_Ref.C_Map [i, s].GetComponent<Casilla_Sript> ().StartCoroutine (Hide (a, 0.05f, MAP_Flip_Ref.C_Map [i, s].GetComponent<Casilla_Sript> ()));
					}
				}
				if (MAP_Flip_Ref.D_Map [i, s]) {
					if(!MAP_Flip_Ref.D_Map [i, s].GetComponent<Casilla_Sript> ().fade){
						
						MAP_Flip_Ref.D_Map [i, s].GetComponent<Casilla_Sript> ().StartCoroutine (Show (a, 0.05f, MAP_Flip_Ref.D_Map [i, s].GetComponent<Casilla_Sript> ()));
				}
				}
			}
		}

	}

	/// <summary>
	/// Mirror of TestFlip: returns the player to the FLIP tile, shows the first grid and hides the
	/// second.
	/// </summary>
	void TestFlop(){

		Player.GetComponent<Player_Script> ().ActualCasilla = MAP_Flip_Ref.Flip_C;
		Player.GetComponent<Player_Script> ().Map_Flip = true;

		for (int i = 0; i < MAP_Flip_Ref.C_Map.GetLength (0); i++) {
			for (int s = 0; s < MAP_Flip_Ref.C_Map.GetLength (1); s++) {
				if (MAP_Flip_Ref.C_Map [i, s]) {
					if (!MAP_Flip_Ref.C_Map [i, s].GetComponent<Casilla_Sript> ().fade) {
						MAP_Flip_Ref.C_Map [i, s].GetComponent<Casilla_Sript> ().StartCoroutine (Show (a, 0.05f, MAP_Flip_Ref.C_Map [i, s].GetComponent<Casilla_Sript> ()));
					}
				}
				if (MAP_Flip_Ref.D_Map [i, s]) {
					if(!MAP_Flip_Ref.D_Map [i, s].GetComponent<Casilla_Sript> ().fade){
						
						MAP_Flip_Ref.D_Map [i, s].GetComponent<Casilla_Sript> ().StartCoroutine (Hide (a, 0.05f, MAP_Flip_Ref.D_Map [i, s].GetComponent<Casilla_Sript> ()));
					}
				}
			}
		}
	}

	public void OnLeave(){
		switch (m_type) {
		case type.RED:
				// fade is set before collapsing so Redraw can find and restore this tile later.
				fade = true;
				StartCoroutine (Collapse (a, 0.05f, this));
			break;
		case type.GREEN:
			Mats [0].color = new Color(0, 0.3f, 0);
			break;
		case type.START:

			break;
		case type.NEUTRAL:

			break;
		case type.REFILL:
			// Each leave subtracts again; ColorM, called from Expand or Show, resets the colour.
			Mats [0].color -= new Color(0.5f, 0.5f, 0.5f);
			break;
		case type.FLIP:

			break;
		case type.FLOP:
			break;
		}
	}

	void Delete(){
		Destroy (gameObject);
	}

	public void ExpandF(){
		StartCoroutine (Expand (a, 0.05f, this));
	}

	public void CollapseF(){
		StartCoroutine (Collapse (a, 0.05f, this));
	}

	/// <summary>
	/// Grows a tile back over about ten 0.05-second steps: a pulse toward 1.5 wide while a is below
	/// 0.25, then easing to the resting scale. Setting collapsefade makes a Collapse still running
	/// on this tile break out; clearing fade at the end makes the tile count as present again.
	/// </summary>
	public static IEnumerator Expand(float a, float step, Casilla_Sript _m){
		_m.ColorM ();
		_m.collapsefade = true;
		while (a < 0.5f) {
			a += step;

		if (a < 0.25f) {
			_m.transform.localScale = Vector3.Lerp (_m.transform.localScale, new Vector3 (1.5f, _m.transform.localScale.y, 1.5f), a * 0.5f);
		} else {
			_m.transform.localScale = Vector3.Lerp (_m.transform.localScale, new Vector3 (1, 0.06781333f, 1), (a));
		}
			yield return new WaitForSeconds (step);
	}

		_m.fade = false;
		_m.collapsefade = false;
		_m.transform.localScale = new Vector3(1, 0.06781333f, 1);
	}

	/// <summary>
	/// Shrinks a tile over about twenty 0.05-second steps: below a = 0.25 it swells toward 2 wide
	/// with factor a*0.5, then eases toward zero with factor a. If Expand sets collapsefade
	/// meanwhile, the loop breaks, yet the scale is still snapped to zero and the flag cleared.
	/// </summary>
	static IEnumerator Collapse(float a, float step, Casilla_Sript _m){
		while (a < 1f) {
			if (_m.collapsefade) {
				break;
			}
			a += step;
			if (a < 0.25f) {
				_m.transform.localScale = Vector3.Lerp (_m.transform.localScale, new Vector3 (2f, _m.transform.localScale.y, 2f), a * 0.5f);
			} else {
				_m.transform.localScale = Vector3.Lerp (_m.transform.localScale, Vector3.zero, (a));
			}
			yield return new WaitForSeconds (step);
		}
		_m.transform.localScale = Vector3.zero;
		_m.collapsefade = false;
	}

	public static IEnumerator Show(float a, float step, Casilla_Sript _m){
		_m.ColorM ();
		// Setting hide makes a Hide still running on this tile break out instead of fighting the
		// grow.
		_m.hide = true;
		while (a < 0.5f) {
			a += step;

		if (a < 0.25f) {
			_m.transform.localScale = Vector3.Lerp (_m.transform.localScale, new Vector3 (1.5f, _m.transform.localScale.y, 1.5f), a * 0.5f);
		} else {
			_m.transform.localScale = Vector3.Lerp (_m.transform.localScale, new Vector3 (1, 0.06781333f, 1), a);
		}
			yield return new WaitForSeconds (step);
	}

		_m.transform.localScale = new Vector3(1, 0.06781333f, 1);
			_m.hide = false;
	}

	/// <summary>
	/// Same shape as Collapse, but stopped by the hide flag instead of collapsefade, and it clears
	/// hide on exit.
	/// </summary>
	static IEnumerator Hide(float a, float step, Casilla_Sript _m){

		while (a < 1f) {
			if (_m.hide) {
				break;
			}
			a += step;
			if (a < 0.25f) {
				_m.transform.localScale = Vector3.Lerp (_m.transform.localScale, new Vector3 (2f, _m.transform.localScale.y, 2f), a * 0.5f);
			} else {
				_m.transform.localScale = Vector3.Lerp (_m.transform.localScale, Vector3.zero, a);
			}
			yield return new WaitForSeconds (step);
		}
			_m.transform.localScale = Vector3.zero;
			_m.hide = false;
	}

	float map(float x, float in_min, float in_max, float out_min, float out_max){
		return (x - in_min)*(out_max - out_min)/(in_max - in_min)+out_min;
	}
}
