using UnityEngine;
using UnityEngine.UI;

public class ScorePercentage : MonoBehaviour {

	public Image content;
	public Text percent;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Multiplying by 1f forces float division, so a 45 of 60 score gives 0.75.
		content.fillAmount = (GlobalVariables.currentScore*1f) / (GlobalVariables.FinalScore*1f);
		// Reading back the clamped fill caps the text at 100.00%, and 0.75 shows "75.00%".
		percent.text = (content.fillAmount * 100).ToString("F2") + "%";
	}
}
