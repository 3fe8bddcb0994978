/*
 * Sets the music source volume every frame to the stored music volume times a ducking factor
 * clamped to [0,1]. For example, 0.8 × 0.5 gives 0.4.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour
{
	private AudioSource _audioSource;

	[SerializeField, Range(0f, 1f)]
	private float ducking = 1f;

	public float Ducking {
		get {
			return ducking;
		}
		set {
			ducking = Mathf.Clamp01(value);
		}
	}

	protected void Awake()
	{
		_audioSource = GetComponent<AudioSource>();
	}

	protected void Update()
	{
		_audioSource.volume = Settings.MusicVolume * ducking;
	}
}
