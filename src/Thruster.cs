using UnityEngine;
public class Thruster : MonoBehaviour
{
    #region Public Fields

    [Tooltip("Amount of light given off per particle")]
    public float lightPerParticle = 0.05f;

    [Tooltip("Volume of thruster when at full throttle")]
    public float volume = 0.7f;

    #endregion

    #region Private Fields

    ParticleSystem _particleSystem;

    AudioSource _audio;

    Light _light;

    #endregion

    #region Public Fields

    public bool Thrusting
    {
        set
        {
            _particleSystem.enableEmission = value;
            _audio.volume = value ? volume : 0;
        }
    }

    #endregion

    #region MonoBehaviour things

    protected void Awake ()
    {
        _particleSystem = GetComponent <ParticleSystem> ();
        _audio = GetComponent <AudioSource> ();
        _light = GetComponent <Light> ();
    }

    protected void Start ()
    {
        // initialize volume to 0, this will be updated by the parent anyhow
        _audio.volume = 0;

        // play from some random point in the sound
        _audio.timeSamples = Random.Range (0, _audio.clip.samples);
    }
    
    protected void Update ()
    {
        // update light intensity, including 0 particles
        _light.intensity = 0f + lightPerParticle * _particleSystem.particleCount;
    }
    #endregion
}
