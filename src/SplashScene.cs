/*
 * Waits splashTime seconds, then loads the scene named targetSceneName; the game state is set to
 * Init as soon as this starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScene : MonoBehaviour {
	public float splashTime;
	public string targetSceneName;

	void Start () {
		StartCoroutine (Splash ());
		// Runs before the wait ends, because StartCoroutine returns at the first yield.
		GlobalVariables.currentState = GlobalVariables.GameState.Init;
	}

	IEnumerator Splash () {
		yield return new WaitForSeconds(splashTime);
		SceneManager.LoadScene(targetSceneName);
	}
}
