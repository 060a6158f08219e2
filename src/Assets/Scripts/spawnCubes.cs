/*
 * Arranges one cube per spectrum bin in a circle around this object. While SizeChange is set, it
 * sets each cube's height from its bin every frame.
 */
using UnityEngine;

public class spawnCubes : MonoBehaviour
{
    
    public GameObject sampler;

    public bool SizeChange;

    public GameObject cubeObj;
    public float[] a;
    GameObject[] cubes = new GameObject[512];
    public int AmplitudeMultiplier = 10;

    public float radius = 50;

    void Start()
    {
        // Holds a reference to the sampler's array, so Update sees the values it refills each
        // frame.
        a = sampler.GetComponent<sampleScript>()._samples;

        for (int i = 0; i < 512; i++)
        {
            cubes[i] = Instantiate(cubeObj, transform.position, Quaternion.identity);
            // 0.703125 degrees is 360/512, so the cubes span a full circle; each one is then moved
            // radius units along its own forward.
            cubes[i].transform.eulerAngles = new Vector3(0, -0.703125f * (i), 0);
            cubes[i].name = i.ToString() + " Sample";
            cubes[i].transform.Translate (Vector3.forward * radius);
            Debug.Log(i);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SizeChange)
        {
            for (int i = 0; i < 512; i++)
            {
                // Height is the bin value times AmplitudeMultiplier, so 0.05 with multiplier 10
                // gives 0.5; width and depth stay at 10.
                cubes[i].transform.localScale = new Vector3(10, a[i] * AmplitudeMultiplier, 10);
            }
        }
    }

    public void AmplitudeMaker()
    {

    }
}
