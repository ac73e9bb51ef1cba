using UnityEngine;

public class FreqReactorScript : MonoBehaviour {
	
	/// <summary>
	/// Shared tuning data for objects that react to a matched pitch; GeneralStuffScript counts live
	/// instances to decide a win.
	/// </summary>
	public float resonance_note;
	public float resonance_frequency;
	public float precision_needed; // HOW PRECISELY the frequency has to match
	public float amplitude_needed;
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
