/*
 * Drives the Animator's "Blend" float from how loud an AudioSource is. Each frame it takes the RMS
 * of channel 0's latest output, multiplies it by 3.1 and clamps the result to 0..1.
 */
using UnityEngine;

public class AmplitudeAnimator : MonoBehaviour {
	public AudioSource audiosource;
	Animator anim;
	private float minVal = float.MaxValue;
	private float maxVal = float.MinValue;

	void Awake(){ anim = GetComponent<Animator>();}
	void Update () {
		float currentval = GetRMS(0) * 3.1f;
		if (currentval < minVal) { minVal = currentval; }
		if (currentval > maxVal) { maxVal = currentval; }
		anim.SetFloat("Blend", Mathf.Clamp(currentval , 0f, 1f));
	}

	private float GetRMS(int channel)
	{
		int numSamples = 4096;
		float[] waveData = new float[numSamples];
		audiosource.GetOutputData(waveData,channel);
		float value = 0;
		for (int i=0;i<numSamples;i++)
		{
			value += waveData[i] * waveData[i];
		}
		// This is the root mean square of 4096 samples. A steady 0.1 signal gives
		// sqrt(4096*0.01/4096) = 0.1, which Update turns into a blend of 0.31.
		return Mathf.Sqrt(value/numSamples);
	}
}
