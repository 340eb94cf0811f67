/*
 * Sets the particle system's playback time to 15 seconds at start.
 */
using UnityEngine;

public class CloudPlayBack : MonoBehaviour {
    private bool m_moved;

    void Start()
    {
        GetComponent<ParticleSystem>().time = 15;
    }
}
