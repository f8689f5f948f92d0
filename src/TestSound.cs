/*
 * Debug keys change the MasterVolume and MusicVolume mixer parameters and switch between three
 * snapshots.
 */
using UnityEngine;
using UnityEngine.Audio;

public class TestSound : MonoBehaviour
{
	public AudioMixer			_maxterMixer;
	public AudioMixerSnapshot	_audioSnapshotDefault;
	public AudioMixerSnapshot	_audioSnapshotMusicMute;
	public AudioMixerSnapshot	_audioSnapshotSoundMute;

	/// <summary>
	/// Both start at 0 and are kept within -80 to 20.
	/// </summary>
	float						_fMasterVolume;
	float						_fMusicVolume;

	// Use this for initialization
	void Start()
	{
	}

	private void Update()
	{
		if (Input.GetKey(KeyCode.Alpha1))
		{
			// GetKey repeats every frame while held, so the rate depends on frame rate: at 60 fps
			// about 6 per second.
			_fMasterVolume -= 0.1f;
			if (_fMasterVolume < -80.0f)
			{
				_fMasterVolume = -80.0f;
			}
			_maxterMixer.SetFloat("MasterVolume", _fMasterVolume);
		}
		if (Input.GetKey(KeyCode.Alpha2))
		{
			_fMasterVolume += 0.1f;
			if (_fMasterVolume > 20.0f)
			{
				_fMasterVolume = 20.0f;
			}
			_maxterMixer.SetFloat("MasterVolume", _fMasterVolume);
		}

		if (Input.GetKey(KeyCode.Alpha3))
		{
			_fMusicVolume -= 0.1f;
			if (_fMusicVolume < -80.0f)
			{
				_fMusicVolume = -80.0f;
			}
			_maxterMixer.SetFloat("MusicVolume", _fMusicVolume);
		}
		if (Input.GetKey(KeyCode.Alpha4))
		{
			_fMusicVolume += 0.1f;
			if (_fMusicVolume > 20.0f)
			{
				_fMusicVolume = 20.0f;
			}
			_maxterMixer.SetFloat("MusicVolume", _fMusicVolume);
		}

		if (Input.GetKey(KeyCode.Alpha5))
		{
			// The snapshot keys also repeat while held, each time restarting a 0.01-second
			// transition.
			_audioSnapshotDefault.TransitionTo(.01f);
		}
		if (Input.GetKey(KeyCode.Alpha6))
		{
			_audioSnapshotMusicMute.TransitionTo(.01f);
		}
		if (Input.GetKey(KeyCode.Alpha7))
		{
			_audioSnapshotSoundMute.TransitionTo(.01f);
		}
	}
}
