/*
 * Plays one clip from a list through the attached AudioSource, and steps through the list with
 * wrap-around. Start plays clip currenClip, and NextMusic adds step and restarts playback on the
 * new clip.
 */
using UnityEngine;

public class musicChanger : MonoBehaviour
{
    public AudioClip[] clips;
    public int numberOfClips;
    public int currenClip = 0;


    AudioSource speaker;
    // Use this for initialization
    void Start()
    {
        speaker = GetComponent<AudioSource>();

        numberOfClips = clips.Length;
        speaker.clip = clips[currenClip];
        speaker.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void NextMusic(int step)
    {
        currenClip = currenClip + step;

        // Out-of-range indices reset to the first or last clip rather than taking a remainder:
        // with four clips, +2 from clip 3 gives 0, and -3 from clip 0 gives 3.
        if (currenClip < numberOfClips && currenClip >= 0)
        {
            speaker.Stop();
            speaker.clip = clips[currenClip];
            speaker.Play();
        }
        else if (currenClip > clips.Length - 1)
        {
            currenClip = 0;
            speaker.Stop();
            speaker.clip = clips[currenClip];
            speaker.Play();
        }
        else if (currenClip < 0)
        {
            currenClip = clips.Length - 1;
            speaker.Stop();
            speaker.clip = clips[currenClip];
            speaker.Play();
        }
    }
}
