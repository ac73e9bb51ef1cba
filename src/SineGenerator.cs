/*
 * Synthesises a sine tone on the audio thread from freq and gain, which Update copies from the
 * pitch source each frame.
 */
using UnityEngine;


public class SineGenerator : MonoBehaviour {
	private float phase;
	public  float freq;
	public  float gain;
	
	private FreqOriginScript freq_source;
	
	void Awake () {
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
	}
	
	void Update () {
		freq = freq_source.Freq();
		gain = freq_source.Amplitude();
	}
	
    void OnAudioFilterRead(float[] data, int channels)
    {
        float increment = freq * 2 * Mathf.PI / 44100;

        for (var i = 0; i < data.Length; i += channels)
        {
            phase = phase + increment;
            // Dividing by freq and scaling by 40 makes higher pitches quieter; at 400 Hz and gain
            // 1 the peak is 0.1.
            data[i] = gain * Mathf.Sin (phase) / freq*40;
            if (channels == 2)
                data[i + 1] = data[i];

            if (phase > 2 * Mathf.PI)
                phase = 0;
        }
    }
}
