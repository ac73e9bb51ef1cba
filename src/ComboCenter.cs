/*
 * A singleton that holds the combo level, kept within 1..maximumComboThing, and the total score.
 * IncreaseComboLevel fires HugeComboHandlers once more than 0.7 of real gain has built up. A
 * self-restarting coroutine lowers the level and that gain every degradationTick seconds. Scores
 * are multiplied by the current level.
 */
using UnityEngine;
using System.Collections;

public class ComboCenter : Utils.Singleton<ComboCenter> 
{
	public AudioClip claps;
	public delegate void HugeComboHandler();
	public event HugeComboHandler HugeComboHandlers;
	public float degradationTick = 2f;
	public float maximumComboThing = 5f;
	public float comboIncrement = 0.5f;

	float comboAccumulation;
	float combolevel;
	float totalscore;
	// Use this for initialization
	void Awake() 
	{
		StartCoroutine( ComboDegrador() );
	}

	public void IncreaseComboLevel(float by) {
		var newLvl = Mathf.Clamp(combolevel + by, 1f, maximumComboThing);
		// Only an actual rise counts: at 4.8 of 5, adding 0.5 records 0.2. Starting from level 0,
		// the first call clamps to 1 and records 1, so it reports at once.
		var added = Mathf.Max(newLvl - combolevel, 0f);
		comboAccumulation += added;
		combolevel = newLvl;
		if (comboAccumulation > 0.7F) {
			ReportCombos();
			comboAccumulation = 0F;
		}
	}
	public string GetCombo() {
		return string.Format("{0:0.0}", combolevel);
	}
	public float GetComboRatio() {
		// Maps the level to 0..1 for the meter. Level 3 of 5 gives (3-1)/4 = 0.5.
		return (combolevel-1)/(maximumComboThing-1);
	}

	public void IncreaseScoreBy(float score) {
		totalscore += score * combolevel;
	}
	public string GetScore() {
		return string.Format("{0:0}", totalscore);
	}


	void ReportCombos(){
		if (!GetComponent<AudioSource>().isPlaying)
			GetComponent<AudioSource>().PlayOneShot(claps);
		var handlers = HugeComboHandlers.GetInvocationList();

		foreach (HugeComboHandler handler in handlers) {
			if (handler != null)
				handler();
			else
				HugeComboHandlers -= handler;
		}
	}



	IEnumerator ComboDegrador(){
		yield return new WaitForSeconds(degradationTick);
		if (combolevel > 1f)
		   combolevel -= comboIncrement;
		if (combolevel < 1f)
		   combolevel = 1f;
		// Gain drops by three increments per tick. With the defaults that is 1.5 every 2 seconds.
		comboAccumulation -= 3f * comboIncrement;
		if (comboAccumulation < 0f)
		   comboAccumulation = 0f;
		// Starting itself again keeps the decay running for as long as the object lives.
		StartCoroutine( ComboDegrador() );
	}

	void OnGUI  () {
	}
}
