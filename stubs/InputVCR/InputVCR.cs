// Stand-in for InputVCR: records the player's run, a position and rotation a frame, and plays it
// back on a ghost.
using System.Collections.Generic;
using UnityEngine;

public class PlayButton : MonoBehaviour
{
	public InputVCR playbackCharacterPrefab;
	List<(Vector3 position, Quaternion rotation)> _Recording, _Playback;

	public void StartRecording()
	{
		if (_Recording != null)
		{
			_Playback = _Recording;
		}
		_Recording = new List<(Vector3, Quaternion)>();
	}

	public void StopRecording(bool keep)
	{
		if (keep && _Recording != null)
		{
			_Playback = _Recording;
		}
		_Recording = null;
	}

	public void StartPlay()
	{
		if (_Playback != null && _Playback.Count > 0)
		{
			Instantiate(playbackCharacterPrefab, _Playback[0].position, _Playback[0].rotation)._Frames = _Playback;
		}
	}

	void LateUpdate()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (_Recording != null && player)
		{
			_Recording.Add((player.transform.position, player.transform.rotation));
		}
	}
}

// The ghost: moves through the recorded frames, one a frame, then is removed.
public class InputVCR : MonoBehaviour
{
	internal List<(Vector3 position, Quaternion rotation)> _Frames;
	int _Frame;

	void Update()
	{
		if (_Frame >= _Frames.Count)
		{
			Destroy(gameObject);
			return;
		}
		transform.position = _Frames[_Frame].position;
		transform.rotation = _Frames[_Frame++].rotation;
	}
}
