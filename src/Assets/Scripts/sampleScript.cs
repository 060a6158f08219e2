/*
 * Every frame it refills a 512-bin spectrum array from the attached AudioSource, and the other
 * scripts read that array by reference. It also records ten peak values along with their bin
 * indices.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class sampleScript : MonoBehaviour
{
    AudioSource _audioSource;

    public float[] MaxValues = new float[10];

    public float[] index = new float[10];

    public float[] groups = new float[10];


    public float[] _samples = new float[512];

    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

 	void Update()
 	{
        _audioSource.GetSpectrumData(_samples, 0, FFTWindow.Blackman);

        // Each bin replaces the first of the ten slots it exceeds; slots are never cleared, so
        // their values only rise across frames.
        for (int i = 0; i < 512; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                if(_samples[i] > MaxValues[j])
                {
                    MaxValues[j] = _samples[i];
                    index[j] = i;
                    break;
                }
            }
        }
    }
}
