/*
 * Shows the combo and score every frame. The bar eases toward the combo ratio, and holding L
 * raises the combo by 0.05 per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboMeter : MonoBehaviour {
	public Image bar;
	public Text text;
	public Text score;
	private float currentFillage = 0f;
	private float targetFillage = 0f;
	private float fillSpeed = 0.08f;

	void Start () {
	}
	void Update () {
		if (Input.GetKey(KeyCode.L)) {
			Utils.Singleton<ComboCenter>.Instance.IncreaseComboLevel(0.05f);
		}
		targetFillage = Utils.Singleton<ComboCenter>.Instance.GetComboRatio();
		// Each frame closes 8% of the gap. Going from 0 toward 1, the fill reads 0.08, then
		// 0.1536.
		currentFillage = Mathf.Lerp(currentFillage, targetFillage, fillSpeed);
		bar.fillAmount = currentFillage;
		text.text = "x" + Utils.Singleton<ComboCenter>.Instance.GetCombo();
		score.text = Utils.Singleton<ComboCenter>.Instance.GetScore();
	}
}
