/*
 * Drives the player across a grid of tiles and keeps the patience and joy sliders in step with the
 * meters. Each frame Update redraws both sliders, then, while patience remains and joy is below
 * its maximum, turns an arrow key into a step onto an existing, non-faded neighbour tile. A step
 * runs OnLeave on the old tile, snaps the player to the new one, runs OnEnter there, and only then
 * lets CheckStats pick a win or a loss. This class only reads patience and joy, which are
 * internal, so their values come from elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Player_Script : MonoBehaviour {
    internal int patience, Maxpatience;
    internal int joy, MaxJoy;

    internal GameObject ActualCasilla;
    internal GameObject LastCasilla;
    enum Dir {
        LEFT,
        RIGHT,
        UP,
        DOWN
    }
    Dir m_Dir = Dir.RIGHT;

    /// <summary>
    /// Each slider's child 1 must have the fill Image as its first child, and child 2 must hold a
    /// Text; both redraw methods reach them by index.
    /// </summary>
    public Slider S_Patience, S_Joy;

    Color Red = new Color(0.8f, 0, 0, 1);
    Color Green = Color.green;
    Color Purple = new Color(0.8962264f, 0.139507f, 0.8846552f, 1.0f);

    //Map Control
    internal bool Map_Flip = true;


    // Use this for initialization
    void Start() {
        S_Patience.maxValue = Maxpatience;
        S_Joy.maxValue = MaxJoy;
        Set_S_Patience();
        Set_S_Joy();
        // Snaps the player onto the starting tile when one is already assigned.
        Move();
    }
    void Set_S_Patience() {
        Image patient = S_Patience.transform.GetChild(1).GetChild(0).GetComponent<Image>();

        // map turns patience into 0..1, so patience 5 of Maxpatience 10 gives a fill halfway
        // between red and green.
        patient.color = Color.Lerp(Red, Green, map(patience, 0, Maxpatience, 0, 1f));

        S_Patience.transform.GetChild(2).GetComponent<Text>().text = (patience.ToString());
        S_Patience.maxValue = Maxpatience;
        S_Joy.maxValue = MaxJoy;

        // Eases rather than jumps: each frame closes 5% of the gap, so from 0 toward 10 the first
        // frame shows 0.5.
        S_Patience.value = Mathf.Lerp(S_Patience.value, patience, 0.05f);

        if (patience == 0) {
            patient.color = Color.clear;
        }
        // A full joy meter overrides the colours above: yellow fill, a full bar and blank text,
        // whatever patience is.
        if (joy == MaxJoy) {
            patient.color = new Color(1, 1, 0, 1);
            S_Patience.value = Maxpatience;
            S_Patience.transform.GetChild(2).GetComponent<Text>().text = (" ");
        } else {
            // The joy fill colour is set here, not in Set_S_Joy: hidden at zero joy, purple
            // otherwise.
            if (joy <= 0) {
                S_Joy.transform.GetChild(1).GetChild(0).GetComponent<Image>().color = Color.clear;
            } else {
                S_Joy.transform.GetChild(1).GetChild(0).GetComponent<Image>().color = Purple;
            }
        }
    }
    void Set_S_Joy() {
        S_Joy.transform.GetChild(2).GetComponent<Text>().text = (joy.ToString());

        S_Joy.value = Mathf.Lerp(S_Joy.value, joy, 0.1f);
    }
    internal void Move() {
        if (ActualCasilla) {
            LastCasilla = ActualCasilla;
            // Only x and z come from the tile, so the player keeps its own height.
            transform.position = new Vector3(ActualCasilla.transform.position.x, transform.position.y, ActualCasilla.transform.position.z);
        }

    }
    // Update is called once per frame
    void Update() {
        Set_S_Patience();
        Set_S_Joy();


        // These are separate ifs, and each reads ActualCasilla afresh, so two arrows pressed in
        // the same frame chain two steps, unless the first ends the level.
        if (patience > 0 && joy < MaxJoy) {

            //RIGHT
            if (Input.GetKeyDown(KeyCode.RightArrow) && ActualCasilla.GetComponent<Casilla_Sript>().right && !ActualCasilla.GetComponent<Casilla_Sript>().right.GetComponent<Casilla_Sript>().fade) {
                InputMove(Dir.RIGHT);
            }
            //LEFT
            if (Input.GetKeyDown(KeyCode.LeftArrow) && ActualCasilla.GetComponent<Casilla_Sript>().left && !ActualCasilla.GetComponent<Casilla_Sript>().left.GetComponent<Casilla_Sript>().fade) {
                InputMove(Dir.LEFT);
            }

            //UP
            if (Input.GetKeyDown(KeyCode.UpArrow) && ActualCasilla.GetComponent<Casilla_Sript>().up && !ActualCasilla.GetComponent<Casilla_Sript>().up.GetComponent<Casilla_Sript>().fade) {
                InputMove(Dir.UP);
            }

            //DOWN
            if (Input.GetKeyDown(KeyCode.DownArrow) && ActualCasilla.GetComponent<Casilla_Sript>().down && !ActualCasilla.GetComponent<Casilla_Sript>().down.GetComponent<Casilla_Sript>().fade) {
                InputMove(Dir.DOWN);
            }
        }
        //Restart
        if (Input.GetKeyDown(KeyCode.R)) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
    void InputMove(Dir m_D) {
        if (patience <= 0 || joy >= MaxJoy) {
            return;
        }
        switch (m_D) {
            case Dir.RIGHT:
                // OnLeave must run before ActualCasilla is reassigned, and CheckStats after
                // OnEnter, so any meter change made on entry is judged.
                ActualCasilla.GetComponent<Casilla_Sript>().OnLeave();
                ActualCasilla = ActualCasilla.GetComponent<Casilla_Sript>().right;
                Move();
                ActualCasilla.GetComponent<Casilla_Sript>().OnEnter();
                CheckStats();
                break;
            case Dir.LEFT:
                ActualCasilla.GetComponent<Casilla_Sript>().OnLeave();
                ActualCasilla = ActualCasilla.GetComponent<Casilla_Sript>().left;
                Move();
                ActualCasilla.GetComponent<Casilla_Sript>().OnEnter();
                CheckStats();
                break;
            case Dir.UP:
                ActualCasilla.GetComponent<Casilla_Sript>().OnLeave();
                ActualCasilla = ActualCasilla.GetComponent<Casilla_Sript>().up;
                Move();
                ActualCasilla.GetComponent<Casilla_Sript>().OnEnter();
                CheckStats();
                break;
            case Dir.DOWN:
                ActualCasilla.GetComponent<Casilla_Sript>().OnLeave();
                ActualCasilla = ActualCasilla.GetComponent<Casilla_Sript>().down;
                Move();
                ActualCasilla.GetComponent<Casilla_Sript>().OnEnter();
                CheckStats();
                break;

            default:
                break;
        }
    }

    void CheckStats() {
        // Checking joy first means a move that fills joy and empties patience counts as a win.
        if (joy >= MaxJoy) {
            //WIN
            Win();
        } else {
            if (patience <= 0) {
                Lose();
            }
        }
    }
    void Win() {

        // The level number is the last character of the scene name: "Level3" becomes "Level4", and
        // "Level9" becomes "Level10". int.Parse throws when that character is not a digit.
        string cena = SceneManager.GetActiveScene().name.Substring(
                                                        SceneManager.GetActiveScene().name.Length - 1);
        int x = int.Parse(cena);
        x++;
        cena = SceneManager.GetActiveScene().name.Substring(0,
                                                        SceneManager.GetActiveScene().name.Length - 1);
        Debug.Log(cena);
        cena += x.ToString();

        // IsValid is true only for a loaded scene, so the load runs only when no scene of that
        // name is loaded.
        if (!SceneManager.GetSceneByName(cena).IsValid()) {
            SceneManager.LoadScene(cena);
        }


    }
    void Lose() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    float map(float x, float in_min, float in_max, float out_min, float out_max) {
        // Linear remap: 3 in 0..10 onto 0..1 gives (3-0)*(1-0)/(10-0)+0 = 0.3.
        return (x - in_min) * (out_max - out_min) / (in_max - in_min) + out_min;
    }
}
public enum Swipes {
    None,
    Up,
    Down,
    Left,
    TopLeft,
    BottomLeft,
    Right,
    TopRight,
    BottomRight
}
