using UnityEngine;

public class spawnCubes : MonoBehaviour
{
    
    public GameObject sampler;

    public bool SizeChange;

    public GameObject cubeObj;
    public float[] a;
    GameObject[] temp = new GameObject[512];
    public int AmplitudeMultiplier = 10;

    public float radius = 50;

    void Start()
    {
        a = sampler.GetComponent<sampleScript>()._samples;

        for (int i = 0; i < 512; i++)
        {
            temp[i] = Instantiate(cubeObj, transform.position, Quaternion.identity);
            temp[i].transform.eulerAngles = new Vector3(0, -0.703125f * (i), 0);
            temp[i].name = i.ToString() + " Sample";
            temp[i].transform.Translate (Vector3.forward * radius);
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
                temp[i].transform.localScale = new Vector3(10, a[i] * AmplitudeMultiplier, 10);
            }
        }
    }

    public void AmplitudeMaker()
    {

    }
}
