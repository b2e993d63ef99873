using UnityEngine;

public class pillar_Sounds : MonoBehaviour
{
    public AudioSource pillarAudioSource;

    public AudioClip[] buildupSounds;

    // Start is called before the first frame update
    void Start()
    {
        play_buildupSounds();
    }


    public void play_buildupSounds()
    {
        // The int overload excludes the upper bound, so any clip can be chosen. An empty array
        // throws.
        pillarAudioSource.PlayOneShot(buildupSounds[Random.Range(0, buildupSounds.Length)]);
    }
}
