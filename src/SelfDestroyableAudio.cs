/*
 * Destroys its GameObject as soon as its AudioSource is no longer playing.
 */
using UnityEngine;

public class SelfDestroyableAudio : MonoBehaviour
{
    AudioSource cachedAudioSource;

    private void Awake()
    {
        cachedAudioSource = GetComponent<AudioSource>();        
    }

    private void Update()
    {
        if (!cachedAudioSource.isPlaying)
            Destroy(gameObject);
    }
}
