using UnityEngine;

[RequireComponent( typeof( ParticleSystem ) )]
public class UnscaledTimeParticle : MonoBehaviour
{
    ParticleSystem particleSystem;

    // Use this for initialization
    void Awake()
    {
        particleSystem = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // While the game is paused (time scale near zero), particles are advanced manually by real
        // frame time.
        if (Time.timeScale < 0.01f)
            particleSystem.Simulate( Time.unscaledDeltaTime, true, false );
    }
}
