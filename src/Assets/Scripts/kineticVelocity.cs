/*
 * Drives a rigidbody forward along its facing, adding speed that scales with loudness, and turns
 * it at random when the music is loud. Update averages four fixed bins from the shared array on
 * the object tagged "S" and sets the velocity. The RandomVelocity coroutine, started in Start,
 * checks that average every ChangeTime seconds.
 */
using UnityEngine;
using System.Collections;

public class kineticVelocity : MonoBehaviour
{
    public Vector3 RandomWalk;

    public float ChangeTime;
    public float ChangeAmp;
    public float ChangeVelocity;

    public float particleVelocity = 1;

    [Range(0, 360)]
    public int RandomAngle;

    Rigidbody rb;
    public float[] Samples;

    public float sampleAverage;

    void Start()
    {
        StartCoroutine(RandomVelocity());
        rb = GetComponent<Rigidbody>();
        Samples = GameObject.FindGameObjectWithTag("S").GetComponent<sampleScript>()._samples;
    }

    // Update is called once per frame
    void Update()
    {
        sampleAverage = ( Samples[0] + Samples[1] + Samples[4] + Samples[7] )/4;
        // The loudness term scales the previous velocity's direction by
        // sampleAverage*100*ChangeVelocity, so the extra speed pushes along the last direction of
        // travel, not the current facing.
        rb.velocity = this.transform.forward * particleVelocity + (Vector3.Normalize(rb.velocity) * sampleAverage * 100 * ChangeVelocity);
    }


    public IEnumerator RandomVelocity()
    {
        while (true)
        {
            // Yielding one frame first keeps the loop from spinning within a single frame when
            // ChangeTime is zero.
            yield return null;
            yield return new WaitForSeconds(ChangeTime);
            
            if (sampleAverage > ChangeAmp)
            {
                // The integer overload excludes the upper bound, so each axis gets
                // 0..RandomAngle-1 degrees; RandomAngle 0 gives zero on every axis.
                int x = Random.Range(0, RandomAngle);
                int y = Random.Range(0, RandomAngle);
                int z = Random.Range(0, RandomAngle);
                transform.rotation = Quaternion.Euler(x, y, z);   
            }
        }
    }
}
