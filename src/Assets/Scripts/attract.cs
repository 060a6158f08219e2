/*
 * Pulls tagged rigidbodies toward this object, with more force when a band of spectrum bins is
 * loud. Each physics step averages bins StartNode..EndNode from the shared array on the object
 * tagged "S", and can raise the threshold BassAmp from the running peak. The force is multiplied
 * when the average exceeds that threshold, and one of three force laws is then applied according
 * to each body's distance. maxReset clears the peak so that calibration starts over.
 */
using UnityEngine;

public class attract : MonoBehaviour
{

    public bool AutoCaliberate = false; 
    public float pullRadius;
    public float lessPullRegion;
    public int forceConstant = 1;
    float vinay;

    public float forceConstantTemp;
    public int StartNode;
    public int EndNode;

    public string TagName;

    public int FrequencyStart;

    public float[] Samples;
    public float AverageBass;
    public float bassForcemutiply;
    public float BassAmp;


    public float ForceOutRange;
    void Start()
    {
        Samples = GameObject.FindGameObjectWithTag("S").GetComponent<sampleScript>()._samples;
        i = FrequencyStart;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, pullRadius);
        Gizmos.DrawWireSphere(transform.position, lessPullRegion);
    }

    public float max = 0;
    int i;

    public void maxReset()
    {
        max = 0;   
    }


    void FixedUpdate()
    {
        AverageBass = 0;
        forceConstantTemp = forceConstant;

        for (int j = StartNode; j <= EndNode; j++)
        {
            AverageBass = Samples[j] + AverageBass;
        }
        // The range is inclusive, so nodes 0..3 average four bins.
        AverageBass = AverageBass / (EndNode - StartNode + 1) ;

        // With AutoCaliberate the threshold follows the highest average seen, e.g. a peak of 0.46
        // sets BassAmp to 0.2; without it BassAmp keeps its set value.
        if (max < AverageBass)
        {
            if (AutoCaliberate)
            {
                max = AverageBass;
                BassAmp = max / 2.3f;
            }
        }


        if (AverageBass > BassAmp)
        {
            forceConstantTemp = forceConstantTemp * bassForcemutiply;
        }

        // The radius is widened far past pullRadius so that bodies outside it are still found and
        // receive the outer force.
        Collider[] colliders = Physics.OverlapSphere(transform.position, pullRadius + 1e9f);

        foreach (Collider hit in colliders)
        {
            Rigidbody rb = hit.GetComponent<Rigidbody>();
            if (rb != null)
            {
                if (hit.CompareTag(TagName))
                {
                    Vector3 direction = transform.position - hit.transform.position;

                    // Between the radii the pull falls off as 1/distance; inside lessPullRegion it
                    // grows as 1/distance cubed; beyond pullRadius a constant ForceOutRange acts
                    // toward this object. A body exactly on a boundary radius gets no force.
                    if (direction.magnitude > lessPullRegion && direction.magnitude < pullRadius)
                    {
                        rb.AddForce(forceConstantTemp * (direction.normalized) / direction.magnitude);
                    }
                    else if (direction.magnitude < lessPullRegion)
                    {
                        rb.AddForce(forceConstantTemp * (direction.normalized) / (Mathf.Pow(direction.magnitude, 3)));
                    }
                    else if (direction.magnitude > pullRadius )
                    {
                        rb.AddForce(ForceOutRange * (direction.normalized));
                    }
                 }
             }
        }
    }
}
