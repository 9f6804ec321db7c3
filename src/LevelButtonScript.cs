using UnityEngine;
using UnityEngine.UI;

public class LevelButtonScript : MonoBehaviour {
	public int _LevelNumber;
	public bool _Locked;

	public void SetLevelNumber(int levelNumber)
	{
		_LevelNumber = levelNumber;
		// Levels above the highest one reached are locked and shown greyed out.
		_Locked = levelNumber > PlayerPrefs.GetInt("levelMax");
		Text label = GetComponentInChildren<Text>();
		label.text = levelNumber.ToString();
		label.color = _Locked ? Color.gray : Color.white;
	}

	public void OnLevelButtonPressed()
	{
		if (_Locked)
		{
			return;
		}
		MenuManager.Instance.LoadLevel(_LevelNumber);
	}
}
