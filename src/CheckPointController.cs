using UnityEngine;

public class CheckPointController : MonoBehaviour {
	public GameObject _ReachedMarker;

	void OnTriggerEnter (Collider other)
	{
		if(other.tag == "Player")
		{
			// MenuManager respawns the bike here, with this time, until the level is left or finished.
			PlayerPrefs.SetString("CheckPoint" + MenuManager.Instance._LevelNumber, gameObject.name);
			PlayerPrefs.SetFloat("CheckPointTime" + MenuManager.Instance._LevelNumber, MenuManager.Instance._LevelTimer);
			PlayerPrefs.Save();
			GetComponent<Collider>().enabled = false;
			Activate();
		}
	}

	public void Activate()
	{
		_ReachedMarker.SetActive(true);
	}
}
