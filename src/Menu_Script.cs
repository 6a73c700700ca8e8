/*
 * Wires the start button so that a click loads the scene named Level_1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu_Script : MonoBehaviour {

	public Button startButton;

	void Start(){
		startButton.onClick.AddListener (StartGame);
	}

	void Update () {
	
	}

	void StartGame(){
		SceneManager.LoadScene ("Level_1");
	}
}
