using UnityEngine;
using UnityEngine.UI;

public class EnergyBar : MonoBehaviour {

	public Image content;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// This is the ratio of current to actual energy. Image clamps fillAmount to the 0–1 range.
		content.fillAmount = GlobalVariables.currentEnergy / GlobalVariables.actualEnergy;
	}


}
