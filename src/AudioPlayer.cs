using UnityEngine;

// Plays one-shot clips for its parent, such as the spaceship's boost and hurt sounds.
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
	private AudioSource _audioSource;

	protected void Awake()
	{
		_audioSource = GetComponent<AudioSource>();
	}

	public void PlayOneShot(AudioClip clip)
	{
		if (clip != null)
		{
			_audioSource.PlayOneShot(clip);
		}
	}
}
