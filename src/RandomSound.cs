/*
 * Spawns the sound prefab every time seconds, the first one time seconds after Start.
 */
using UnityEngine;

public class RandomSound : MonoBehaviour
{
    public float time = 40;
    public GameObject sound;

    private float timer;

    private void Start()
    {
        timer = time;
    }

    private void Update()
    {
        timer -= Time.deltaTime;

        if(timer <= 0)
        {
            Instantiate(sound);
            timer = time;
        }
    }
}
