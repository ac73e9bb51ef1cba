/*
 * Sets the Text to "Score: " plus ComboCenter's rounded total, on start and every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixScore : MonoBehaviour {
	public Text score;

	void Start () {
		score.text = "Score: " + Utils.Singleton<ComboCenter>.Instance.GetScore();
	}
	
	void Update () {
		score.text = "Score: " + Utils.Singleton<ComboCenter>.Instance.GetScore();
	}
}
