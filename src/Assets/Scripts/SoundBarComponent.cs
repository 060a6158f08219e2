/*
 * Scales the object's height to follow the average loudness of a band of spectrum bins, read from
 * the shared array on the object tagged "S". Start records the initial X and Z scale so that only
 * Y changes; each frame DecideAmp averages the band, and Update scales, clamps and eases the
 * height toward that value.
 */
using UnityEngine;

public class SoundBarComponent : MonoBehaviour
{
    public float xSize;
    public float zSize;
    public float[] Samples;
    public int Max_Amplitude;
    public float ScaleFactor;
    public float barAmplitude;
    
    public string name;

    [Range(0, 512)]
    public int Sample_Range_Start;

    [Range(0, 512)]
    public int Sampl_Range_Stop;

    public float Smothness;
    void Start()
    {
        Samples = GameObject.FindGameObjectWithTag("S").GetComponent<sampleScript>()._samples;
        xSize = GetComponent<Transform>().localScale.x;
        zSize = GetComponent<Transform>().localScale.z;
    }
    void DecideAmp()
    {
        barAmplitude = 0;

        for (int i = Sample_Range_Start; i < Sampl_Range_Stop; i++)
        {
            barAmplitude = barAmplitude + Samples[i];
        }

        // The divisor is the bin count of the half-open range, so bins 10..13 divide the sum by 3;
        // equal bounds divide zero by zero.
        barAmplitude = barAmplitude / Mathf.Abs(Sample_Range_Start - Sampl_Range_Stop);
    }

    // Update is called once per frame
    void Update()
    {
        DecideAmp();

        barAmplitude = barAmplitude * ScaleFactor;
        barAmplitude = Mathf.Clamp(barAmplitude, 0, Max_Amplitude);
        
        // Interpolating from the current scale each frame eases the height toward the target; with
        // Smothness 0.1 it closes a tenth of the remaining gap per frame.
        transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(xSize, barAmplitude, zSize), Smothness);
    }
}
