/*
 * Sets Unity's target frame rate to GAME_FPS, 30 by default, when the component starts.
 */
using UnityEngine;

public class GameSetting : MonoBehaviour {
    public static int GAME_FPS = 30;
    void Start() {
        Application.targetFrameRate = GAME_FPS;        
    }
	void Update () {
	}
   
}
