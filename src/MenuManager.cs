using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0414
using EasyMobile;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;

public class MenuManager : MonoBehaviour {
	public static MenuManager Instance = null;
	
	public GameObject	_LevelButtonPrefab;
	public GameObject	_Levels1_10;
	public GameObject	_Levels11_20;

	public GameObject	_Levels1_10Button;
	public GameObject	_Levels11_20Button;

	public GameObject	_Levels1_10Arrow;
	public GameObject	_Levels11_20Arrow;

	public GameObject	_MainMenu;
	public GameObject	_LevelSelect;
	public GameObject	_VehicleSelect;
	public GameObject	_LoadScreen;
	public GameObject	_PausedScreen;
	public GameObject	_WinScreen;
	public GameObject	_CrashedScreen;
	public GameObject	_GameScreen1;
	public GameObject	_GameScreen2;
	public GameObject	_CrashedSubScreen;
	public GameObject	_SkipLevel;
	public GameObject	_LoadingImage;
	public GameObject	_LoginPanel;
	public GameObject	_BlackListPanel;
	public GameObject	_CreditsPanel;
	public GameObject	_LogOutButton;
	public GameObject	_HighScoresButton;
	public GameObject	_FBButton;
	public GameObject	_FBButton2;
	public GameObject	_PleaseWaitText;
	public int			_LevelNumber;
	public int			_LevelMax;
	public int			_NumberOfLevels = 20;
	public GameObject	_VehiclePrefab;
	public GameObject[] _VehiclePrefabs;
	public GameObject[] _GhostPrefabs;
	public bool			_IsOnGround = true;
	public bool			_Crashed;
	public float		_LevelTimer;
	public Text			_SubTitleText;
	public Text			_TimeLabel;
	public Text			_DistanceLabel;
	public Text			_LevelLabel;
	public Text			_WinLabel;
	public Text			_SoundLabel;
	public Text			_CrashedLabel;
	public Text			_TapToStartLabel;
	public Text			_PauseInfoLabel;
	public Text			_UserText;
	public Text			_UserText2;
	public Image		_Overlay;
	public Text			_LoadingLabel;

	public GameName		_GameName = GameName.OffroadI;
	public AudioSource	_SFXSource;
	public AudioSource	_MusicAudioSource;
	public AudioClip	_CountDownClip;
	public AudioClip	_CrashedClip;
	public AudioClip	_WinClip;
	public AudioClip	_ButtonClip;
	public AudioClip	_BoostClip;
	public AudioClip	CollectCoin;
	public ScrollRect	_ScrollRect;

	public string[]		_IDNetIds;
	public int[]		_GameVersions;
	public PlayButton	_PlayButton;

	private int _DeathCount;
	private int _DeathCountMax = 3;
	private float _RestartTimer = -1;
	private Transform _FinishTransform;
	private Transform _PlayerTransform;

	public bool	_SoundOn = true;
	private float _OldVolume = 1;

	private bool _ShowVideoAd = true;
	private int _moreGamesBadgeCount = -1;



	public GameObject _Y8Button;
	static bool _HasAutoLoggedIn;
	string _WorldBestTime = string.Empty;

	public GameObject _VehicleSelectController;
	bool gameStartSent = false;

	public Text CurrencyText;
	public int Currency;
	private int _LevelsIndex;

	private void OnEnable()
	{
		AdManager.RewardedAdCompleted += EasyMobile_AdManager_RewardedAdCompleted;

		EasyTouch.On_SwipeEnd += HedgehogTeam_EasyTouch_EasyTouch_On_SwipeEnd;
	}

	void HedgehogTeam_EasyTouch_EasyTouch_On_SwipeEnd (Gesture gesture)
	{
		if(_LevelSelect.activeSelf)
		{
			_LevelsIndex = _LevelsIndex == 0 ? 1 : 0;
			OnLevelsButtonPressed(_LevelsIndex);
		}
	}

	void Awake()
	{
		Instance = this;
		Currency = PlayerPrefs.GetInt("$", 0);
		CurrencyText.text = "$:" + Currency;

		_LogOutButton.SetActive(false);
		_HighScoresButton.SetActive(false);

		AdManager.LoadInterstitialAd(InterstitialAdNetwork.AdMob, AdLocation.Default);

		AdManager.LoadInterstitialAd(InterstitialAdNetwork.UnityAds, AdLocation.Default);

		AdManager.LoadRewardedAd(RewardedAdNetwork.Chartboost, AdLocation.Default);

		AdManager.LoadRewardedAd(RewardedAdNetwork.UnityAds, AdLocation.Default);

		AdManager.LoadRewardedAd(RewardedAdNetwork.AdMob, AdLocation.Default);
	}

	IEnumerator Start()
	{
		GameObject camera = Resources.Load(GetGameName() + "/PlayerCamera") as GameObject;
		Instantiate(camera, GameObject.Find("CameraSpawn").transform.position, 
			GameObject.Find("CameraSpawn").transform.rotation);



		GameObject bg = Resources.Load(GetGameName() + "/BG") as GameObject;
		Instantiate(bg, Vector3.zero, Quaternion.identity);

		if(!PlayerPrefs.HasKey("levelMax"))
		{
			PlayerPrefs.SetInt("levelMax", 1);
			PlayerPrefs.Save();
		}

		_PlayButton = GetComponent<PlayButton>();
		_SubTitleText.text = _GameName.ToString().Insert(_GameName.ToString().Length - 1, " ");

		yield return new WaitForSeconds(1);
		StartCoroutine(FadeMusic(true));
	}

	IEnumerator PopulateLevelButtons()
	{
		_PleaseWaitText.SetActive(false);
		foreach (Transform t in _Levels1_10.transform)
		{
			Destroy(t.gameObject);
		}

		foreach (Transform t in _Levels11_20.transform)
		{
			Destroy(t.gameObject);
		}

		yield return new WaitForSeconds(0.1f);
		for(int j = 0; j < _NumberOfLevels; j++)
		{
			GameObject newLevelButton = Instantiate(_LevelButtonPrefab);
			if(j < 10)
			{
				newLevelButton.transform.SetParent(_Levels1_10.transform, false);
			}
			else
			{
				newLevelButton.transform.SetParent(_Levels11_20.transform, false);
			}
			newLevelButton.GetComponent<LevelButtonScript>().SetLevelNumber(j + 1);
		}
		OnLevelsButtonPressed(-1);
	}

	void Update()
	{
		if (_MainMenu.activeSelf)
		{
			if(Input.GetMouseButtonDown(0))
			{
				LoadVehicleSelect();
			}
			return;
		}

		if (_PausedScreen.activeSelf)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Resumed: the game block below must not read the same press and pause again.
				PausePressed();
				return;
			}
		}

		if (!_LoadScreen.activeSelf && _GameScreen2.activeSelf)
		{
			_LevelTimer += Time.deltaTime;
			if (_TimeLabel)
			{
				TimeSpan ts = TimeSpan.FromSeconds(_LevelTimer);
					
				_TimeLabel.text =  string.Empty 
					+ string.Format("{0:D2}:{1:D2}:{2:D2}", 
						ts.Minutes, 
						ts.Seconds, 
						ts.Milliseconds / 10);
			}
			if (_FinishTransform && _PlayerTransform)
			{
				Vector3 finish = _FinishTransform.position;
				finish.y = 0;
				Vector3 player = _PlayerTransform.position;
				player.y = 0;
				_DistanceLabel.text = "FINISH LINE: " + Mathf.RoundToInt(Vector3.Distance(finish, player)) + "m";
			}

			if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W))
			{
				AccelerateStop();
			}
			else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
			{
				AccelerateStart();
			}

			if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S))
			{
				BrakeStop();
			}
			else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
			{
				BrakeStart();
			}

			if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A))
			{
				LeftStop();
			}
			else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
			{
				LeftStart();
			}

			if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D))
			{
				RightStop();
			}
			else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
			{
				RightStart();
			}

			if (Input.GetKeyDown(KeyCode.R))
			{
				Restart();
			}

			if (Input.GetKeyDown(KeyCode.Escape))
			{
				PausePressed();
			}
		}

		if (_RestartTimer >= 0)
		{
			_RestartTimer += Time.deltaTime;
			if (_RestartTimer > 1)
			{
				_RestartTimer = -1;
				RestartCourse();
			}
		}
	}

	public void LoadMainMenu()
	{
		_PlayButton.StopRecording(false);
		_MainMenu.SetActive(true);
		_PausedScreen.SetActive(false);
		_Overlay.gameObject.SetActive(true);
		_Overlay.canvasRenderer.SetAlpha(0.01f);
		_Overlay.CrossFadeAlpha(1f, .0f, false);

		GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
		if (oldPlayer)
		{
			Destroy(oldPlayer);
		}

		Time.timeScale = 1.0f;
		StartCoroutine(FadeMusic(true));
	}

	public void LoadVehicleSelect()
	{
		Time.timeScale = 1.0f;
		StartCoroutine(FadeMusic(true));

		GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
		if (oldPlayer)
		{
			Destroy(oldPlayer);
		}

		_WinScreen.SetActive(false);
		_PausedScreen.SetActive(false);
		_GameScreen1.SetActive(false);
		_GameScreen2.SetActive(false);
		_LoginPanel.SetActive(false);
		_MainMenu.SetActive(false);
		_VehicleSelect.SetActive(true);
		_LevelSelect.SetActive(false);
		AdManager.HideBannerAd();
		_VehicleSelectController.SetActive(true);
	}

	public void LoadLevelSelect()
	{
		_VehicleSelectController.SetActive(false);
		StartCoroutine(PopulateLevelButtons());
		StartCoroutine(LoadLevelSelectCoroutine());
	}

	IEnumerator LoadLevelSelectCoroutine()
	{
		Time.timeScale = 1.0f;
		StartCoroutine(FadeMusic(true));

		GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
		if (oldPlayer)
		{
			Destroy(oldPlayer);
		}


		_WinScreen.SetActive(false);
		_PausedScreen.SetActive(false);
		_GameScreen1.SetActive(false);
		_GameScreen2.SetActive(false);
		_LoginPanel.SetActive(false);
		_MainMenu.SetActive(false);
		_VehicleSelect.SetActive(false);
		_LevelSelect.SetActive(true);
		_VehicleSelectController.SetActive(false);
		OnLevelsButtonPressed(-1);

		AdManager.ShowBannerAd(BannerAdPosition.Bottom, BannerAdSize.Banner);
		_VehiclePrefab = _VehiclePrefabs[PlayerPrefs.GetInt("VehicleIndex")];
		_PlayButton.playbackCharacterPrefab = _GhostPrefabs[PlayerPrefs.GetInt("VehicleIndex")].GetComponent<InputVCR>();
		yield return null;
	}

	public void Restart()
	{
		LoadLevel(_LevelNumber);
	}

	public void RestartButtonStart()
	{
		_RestartTimer = 0;
	}

	public void RestartButtonEnd()
	{
		if (_RestartTimer >= 1)
		{
			RestartCourse();
		}
		else if (_RestartTimer >= 0)
		{
			Restart();
		}
		_RestartTimer = -1;
	}

	public void RestartCourse()
	{
		DeleteCheckpoint();
		LoadLevel(_LevelNumber);
	}

	public void PlayAgain()
	{
		LoadLevel(_LevelNumber);
	}

	public void SkipLevel()
	{
		if(AdManager.IsRewardedAdReady(RewardedAdNetwork.AdMob, AdLocation.Default))
		{
			AdManager.ShowRewardedAd(RewardedAdNetwork.AdMob, AdLocation.Default);
		}
		else if(AdManager.IsRewardedAdReady(RewardedAdNetwork.UnityAds, AdLocation.Default))
		{
			AdManager.ShowRewardedAd(RewardedAdNetwork.UnityAds, AdLocation.Default);
		}
	}

	public void OnLevelsButtonPressed(int index)
	{
		int offset = 1500;
		if (index == -1)
		{
			_Levels1_10.GetComponent<RectTransform>().DOAnchorPosX(-offset, 0);
			_Levels11_20.GetComponent<RectTransform>().DOAnchorPosX(offset, 0, false);
			index = 0;
		}

		if (index == 0)
		{
			_Levels1_10Button.GetComponent<RectTransform>().DOScale(Vector3.one * 1.1f, 0.1f);
			_Levels1_10Button.GetComponentInChildren<Text>().DOColor(Color.yellow, 0.1f).SetEase(Ease.InOutCubic);
			_Levels1_10.GetComponent<RectTransform>().DOAnchorPosX(0, 0.5f).SetEase(Ease.InOutCubic);

			_Levels11_20Button.GetComponent<RectTransform>().DOScale(Vector3.one, 0.1f);
			_Levels11_20Button.GetComponentInChildren<Text>().DOColor(Color.white, 0.1f).SetEase(Ease.InOutCubic);
			_Levels11_20.GetComponent<RectTransform>().DOAnchorPosX(offset, 0.5f).SetEase(Ease.InOutCubic);

			_Levels1_10Arrow.SetActive(true);
			_Levels11_20Arrow.SetActive(false);
		}
		else if (index == 1)
		{
			_Levels1_10Button.GetComponent<RectTransform>().DOScale(Vector3.one, 0.1f);
			_Levels1_10Button.GetComponentInChildren<Text>().DOColor(Color.white, 0.1f).SetEase(Ease.InOutCubic);
			_Levels1_10.GetComponent<RectTransform>().DOAnchorPosX(-offset, 0.5f).SetEase(Ease.InOutCubic);

			_Levels11_20Button.GetComponent<RectTransform>().DOScale(Vector3.one * 1.1f, 0.1f);
			_Levels11_20Button.GetComponentInChildren<Text>().DOColor(Color.yellow, 0.1f).SetEase(Ease.InOutCubic);
			_Levels11_20.GetComponent<RectTransform>().DOAnchorPosX(0, 0.5f).SetEase(Ease.InOutCubic);

			_Levels1_10Arrow.SetActive(false);
			_Levels11_20Arrow.SetActive(true);
		}
	}

	public void LoadLevel(int levelNumber)
	{
		AdManager.HideBannerAd();
		StopAllCoroutines();
		StartCoroutine(LoadLevelCoroutine(levelNumber));
	}

	IEnumerator LoadLevelCoroutine(int levelNumber)
	{
		_UserText.gameObject.SetActive(false);
		_LogOutButton.SetActive(false);
		yield return new WaitForEndOfFrame();
		Time.timeScale = 1.0f;

		_Overlay.gameObject.SetActive(true);

		_Overlay.canvasRenderer.SetAlpha(0.01f);
		_Overlay.CrossFadeAlpha(1f, .0f, false);
		_LoadingImage.SetActive(true);
		_LoadingLabel.text = "LOADING";
		_LoadScreen.SetActive(true);
		_PausedScreen.SetActive(false);
		_VehicleSelect.SetActive(false);
		_LevelSelect.SetActive(false);
		_CrashedScreen.SetActive(false);
		_GameScreen1.SetActive(false);
		_GameScreen2.SetActive(false);
		_WinScreen.SetActive(false);

		if (levelNumber != _LevelNumber)
		{
			DeleteCheckpoint();
		}

		_LevelNumber = levelNumber;
		GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
		if (oldPlayer)
		{
			Destroy(oldPlayer, 0.1f);
		}
		yield return new WaitForSeconds(1);

		GameObject[] oldLevels = GameObject.FindGameObjectsWithTag("Level");
		foreach (GameObject oldLevel in oldLevels)
		{
			Destroy(oldLevel, 0.1f);
		}

		string name =  GetGameName() + "/" + _GameName.ToString() + "/Level" + levelNumber;
		GameObject level = Resources.Load(name) as GameObject;
		yield return new WaitForSeconds(1);
		Instantiate(level, Vector3.zero, Quaternion.identity);


		GameObject startPosition = GameObject.Find("StartPosition");
		GameObject player;

		if (PlayerPrefs.HasKey("CheckPoint" + _LevelNumber))
		{
			string checkPoint = PlayerPrefs.GetString("CheckPoint" + _LevelNumber);
			GameObject cPoint = GameObject.Find(checkPoint);
			cPoint.GetComponent<Collider>().enabled = false;
			cPoint.GetComponent<CheckPointController>().Activate();
			player = Instantiate(_VehiclePrefab, cPoint.transform.position + new Vector3(0, 2, 0), Quaternion.identity);
			_LevelTimer = PlayerPrefs.GetFloat("CheckPointTime" + Instance._LevelNumber);

			PlayerPrefs.SetString("CurrentCheckpoint", PlayerPrefs.GetString("CheckPoint" + _LevelNumber));
			PlayerPrefs.Save();
		}
		else
		{
			player = Instantiate(_VehiclePrefab, startPosition.transform.position, Quaternion.identity);
			_LevelTimer = 0;

			PlayerPrefs.DeleteKey("CurrentCheckpoint");
		}

		_FinishTransform = GameObject.FindGameObjectWithTag("Finish").transform;
		_PlayerTransform = Motorcycle_Controller.Instance.body.transform;

		if (_FinishTransform && _PlayerTransform)
		{
			Vector3 finish = _FinishTransform.position;
			finish.y = 0;
			Vector3 playerPos = _PlayerTransform.position;
			playerPos.y = 0;
			_DistanceLabel.text = "FINISH LINE: " + Mathf.RoundToInt(Vector3.Distance(finish, playerPos)) + "m";
		}

		_LevelLabel.text = "LEVEL " + _LevelNumber;

		TimeSpan ts = TimeSpan.FromSeconds(_LevelTimer);
					
		_TimeLabel.text =  string.Empty 
			+ string.Format("{0:D2}:{1:D2}:{2:D2}", 
				ts.Minutes, 
				ts.Seconds, 
				ts.Milliseconds / 10);

		_Crashed = false;

		CameraController.Instance._CameraSpline = GameObject.Find("CameraSpline").GetComponent<Spline>();
		_Overlay.CrossFadeAlpha(0.01f, 3f, false);
		CanvasGroup cG = _GameScreen1.GetComponent<CanvasGroup>();
		cG.alpha = 1f;

		_Y8Button.SetActive(false);

		StartCoroutine(FadeMusic(false));
		_LoadingImage.SetActive(false);
		yield return new WaitForEndOfFrame();
		_LoadingLabel.text = "TAP TO START";

		while(!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}

		_LoadingLabel.text = "3";
		yield return new WaitForEndOfFrame();
		_SFXSource.PlayOneShot(_ButtonClip);
		yield return new WaitForSeconds(0.5f);
		_LoadingLabel.text = "2";
		_SFXSource.PlayOneShot(_ButtonClip);
		yield return new WaitForSeconds(0.5f);
		_LoadingLabel.text = "1";
		_SFXSource.PlayOneShot(_ButtonClip);
		_GameScreen1.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		_SFXSource.PlayOneShot(_CountDownClip);
		_LoadingLabel.text = "GO";

		_Overlay.gameObject.SetActive(false);

		if (Motorcycle_Controller.Instance != null)
		{
			Motorcycle_Controller.Instance.UnFreezeWheels();
		}

		_GameScreen2.SetActive(true);
		_LoadScreen.SetActive(false);

		_PlayButton.StartRecording();
		_PlayButton.StartPlay();

		float alpha = 1.0f;
		while(alpha > 0.3f)
		{
			cG.alpha = alpha;
			alpha -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}

	public void Crashed()
	{
		if(_PausedScreen.activeSelf)
		{
			return;
		}

		if (!_Crashed)
		{
			_Crashed = true;

			StartCoroutine("CrashedCoroutine");
		}
	}

	IEnumerator CrashedCoroutine()
	{
		_DeathCount++;
		_CrashedSubScreen.SetActive(false);
		_SkipLevel.SetActive(false);
		Camera.main.GetComponent<CameraShake>().DoShake(0.1f);
		_CrashedLabel.gameObject.SetActive(false);
		_GameScreen1.SetActive(false);
		_GameScreen2.SetActive(false);
		_SFXSource.PlayOneShot(_CrashedClip);
		Time.timeScale = 0.8f;

		while(Time.timeScale > 0.3f)
		{
			Time.timeScale -= Time.deltaTime * 0.5f;

			yield return new WaitForEndOfFrame();
		}

		_CrashedScreen.SetActive(true);
		_PlayButton.StopRecording(false);
		_CrashedLabel.gameObject.SetActive(true);
		_CrashedLabel.text = "RESTART CHECKPOINT\n" + (3) + "\n";
		_CrashedLabel.text += "TAP FOR MORE";

		if (_DeathCount >= _DeathCountMax)
		{
			_DeathCount = 0;
			AdManager.ShowInterstitialAd();
		}

		if(AdManager.IsRewardedAdReady(RewardedAdNetwork.AdMob, AdLocation.Default))
		{
			_SkipLevel.SetActive(true);
		}
		else if(AdManager.IsRewardedAdReady(RewardedAdNetwork.UnityAds, AdLocation.Default))
		{
			_SkipLevel.SetActive(true);
		}

		float t = 3;
		while (t > 0)
		{
			if (_SkipLevel.activeSelf || Input.anyKey)
			{
				t = 0;
				_CrashedSubScreen.SetActive(true);
				_CrashedLabel.gameObject.SetActive(false);
			}
			else
			{
				_CrashedLabel.text = "RESTART CHECKPOINT\n" + Mathf.RoundToInt(t) + "\n";
				_CrashedLabel.text += "TAP FOR MORE";
				t -= Time.unscaledDeltaTime;
				if (t <= 0.5f)
				{
					Restart();
					yield break;
				}
				else
				{
					yield return new WaitForEndOfFrame();
				}
			}
		}

		yield return null;
	}

	public void Finished()
	{
		int levelMax = PlayerPrefs.GetInt("levelMax");

		if (_LevelNumber >= levelMax)
		{
			PlayerPrefs.SetInt("levelMax", _LevelNumber + 1);
			PlayerPrefs.Save();
		}

		_GameScreen1.SetActive(false);
		_GameScreen2.SetActive(false);
		_WinScreen.SetActive(true);
		DeleteCheckpoint();

		float best = PlayerPrefs.GetFloat("best" + _LevelNumber, 0.0f);
		if (PlayerPrefs.HasKey("best"+ _LevelNumber))
		{
			if (_LevelTimer < PlayerPrefs.GetFloat("best" + _LevelNumber))
			{
				PlayerPrefs.SetFloat("best" + _LevelNumber, _LevelTimer);
				PlayerPrefs.Save();

				int extraSeconds = _LevelNumber * _NumberOfLevels;
				TimeSpan bestTimeSpan = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("best" + _LevelNumber));
				if (bestTimeSpan.TotalSeconds < 180 + extraSeconds)
				{
						UpdateCurrency(100);
				}
				else if (bestTimeSpan.TotalSeconds < 120 + extraSeconds)
				{
					UpdateCurrency(100);
				}
				else if (bestTimeSpan.TotalSeconds < 60 + extraSeconds)
				{
					UpdateCurrency(100);
				}
			}
		}
		else
		{
			PlayerPrefs.SetFloat("best" + _LevelNumber, _LevelTimer);
			PlayerPrefs.Save();

			int extraSeconds = _LevelNumber * _NumberOfLevels;
			TimeSpan bestTimeSpan = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("best" + _LevelNumber));
			if (bestTimeSpan.TotalSeconds < 180 + extraSeconds)
			{
					UpdateCurrency(100);
			}
			else if (bestTimeSpan.TotalSeconds < 120 + extraSeconds)
			{
				UpdateCurrency(100);
			}
			else if (bestTimeSpan.TotalSeconds < 60 + extraSeconds)
			{
				UpdateCurrency(100);
			}
		}

		_WinLabel.text = "YOUR TIME: " + _TimeLabel.text;
		_SFXSource.PlayOneShot(_WinClip);
	}

	public void LoadNextLevelButtonPress()
	{
		LoadNextLevel(true);
	}
	
	void ScorePostedCallback(long i, Exception e)
	{
		
	}

	public void LoadNextLevel(bool finished)
	{
		DeleteCheckpoint();
		_CrashedScreen.SetActive(false);
		_WinScreen.SetActive(false);
		int levelMax = PlayerPrefs.GetInt("levelMax");

		if (_LevelNumber >= levelMax)
		{
			PlayerPrefs.SetInt("levelMax", _LevelNumber + 1);
			PlayerPrefs.Save();
		}

		_LevelNumber++;
		if (_LevelNumber < _NumberOfLevels + 1)
		{
			LoadLevel(_LevelNumber);
		}
		else
		{
			_LevelNumber = _NumberOfLevels;
			_Overlay.gameObject.SetActive(true);
			_Overlay.canvasRenderer.SetAlpha(0.01f);
			_Overlay.CrossFadeAlpha(1f, .0f, false);
			LoadLevelSelect();
		}
		
		if(!finished)
		{
			AdManager.ShowInterstitialAd();
		}
		else
		{
			if(_LevelNumber > 2)
			{
				MobileNativeRatingRequest.RequestRating();
			}
		}
		
		
	}

	public void PausePressed()
	{
		if (Time.timeScale == 1)
		{
			_PausedScreen.SetActive(true);
			_GameScreen1.SetActive(false);
			_GameScreen2.SetActive(false);
			Time.timeScale = 0;
		}
		else
		{
			_PausedScreen.SetActive(false);
			_GameScreen2.SetActive(true);
			Time.timeScale = 1;
			_GameScreen1.SetActive(true);
		}
	}

	public void OnGround()
	{
		_IsOnGround = true;
	}

	public void OffGround()
	{
		_IsOnGround = false;
	}

	public void MoreGamesButton1()
	{
		Application.OpenURL("http://www.appstore.com/examplestudio");
	}

	public void AccelerateStart()
	{
		if (Motorcycle_Controller.Instance != null)
		{
			Motorcycle_Controller.Instance.accelerate = true;
		}
	}

	public void AccelerateStop()
	{
		if (Motorcycle_Controller.Instance != null)
		{
			Motorcycle_Controller.Instance.accelerate = false;
		}
	}

	public void BrakeStart()
	{
		if (Motorcycle_Controller.Instance != null)
		{
			Motorcycle_Controller.Instance.brake = true;
		}
	}

	public void BrakeStop()
	{
		if (Motorcycle_Controller.Instance != null)
		{
			Motorcycle_Controller.Instance.brake = false;
		}
	}

	public void LeftStart()
	{
		if (Motorcycle_Controller.Instance != null)
		{
			Motorcycle_Controller.Instance.left = true;
			Motorcycle_Controller.Instance.leftORright = true;
		}
	}

	public void LeftStop()
	{
		if (Motorcycle_Controller.Instance != null)
		{
			Motorcycle_Controller.Instance.left = false;
			Motorcycle_Controller.Instance.leftORright = false;
		}
	}
	

	public void RightStart()
	{
		if (Motorcycle_Controller.Instance != null)
		{
			Motorcycle_Controller.Instance.right = true;
			Motorcycle_Controller.Instance.leftORright = true;
		}
	}

	public void RightStop()
	{
		if (Motorcycle_Controller.Instance != null)
		{
			Motorcycle_Controller.Instance.right = false;
			Motorcycle_Controller.Instance.leftORright = false;
		}
	}

	IEnumerator FadeMusic(bool fadeIn)
	{

		if (fadeIn)
		{
			while (_MusicAudioSource.volume < 0.4f)
			{
				_MusicAudioSource.volume += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			while (_MusicAudioSource.volume > 0)
			{
				_MusicAudioSource.volume -= Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
		}
		yield return null;
	}

	public void SoundButton()
	{
		if(AudioListener.volume == 1)
		{
			AudioListener.volume = 0;
			_SoundLabel.text = "SOUND: Off";
			_SoundOn = false;
		}
		else
		{
			AudioListener.volume = 1;
			_SoundLabel.text = "SOUND: On";
			_SoundOn = true;
		}
	}

	public void PlayButtonSound()
	{
		_SFXSource.PlayOneShot(_ButtonClip);
	}

	public void PlayBoostSound()
	{
		_SFXSource.PlayOneShot(_BoostClip);
	}

	public void PlayCollectCoinSound()
	{
		_SFXSource.PlayOneShot(CollectCoin);
	}

	public void LoadPiratePanel()
	{
	}

	public void GooglePlayButton()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.quadbike3d");
	}

	public void FBButton()
	{
		Application.OpenURL("http://www.facebook.com/examplestudio");
	}


	public void PostScreenShot()
	{
		StartCoroutine(CaptureScreenShot());
	}

	private IEnumerator CaptureScreenShot()
	{
		yield return new WaitForEndOfFrame();

		string appURL = "https://itunes.apple.com/us/app/bike-trials-wasteland/id1331575422?ls=1&mt=8";
		#if UNITY_ANDROID
			appURL = "https://play.google.com/store/apps/details?id=com.wasteland.QuadBike3D";
		#endif
		MobileNativeShare.ShareScreenshot("screenshot", appURL, "Bike Trials Wasteland");
	}

	private void DeleteCheckpoint()
	{
		_DeathCount = 0;
		PlayerPrefs.DeleteKey("recording distance");
		PlayerPrefs.DeleteKey("recording");
		PlayerPrefs.DeleteKey("currentTime");
		PlayerPrefs.DeleteKey("CheckPoint" + _LevelNumber);
		PlayerPrefs.DeleteKey("CheckPointTime" + _LevelNumber);
		PlayerPrefs.Save();
	}

	private void AutoLoginGUIWindowCode()
	{

 		if (_HasAutoLoggedIn)
		{
			return;
		}

		 _HasAutoLoggedIn = true;
	}

	public void OnlineSavesButton()
	{
		_LoginPanel.SetActive(false);
	}

	private void LoggedIn()
	{
	}


	public void LocalSavesButton()
	{

		_LogOutButton.SetActive(false);
		PlayerPrefs.SetString("CurrentMode", "LocalSave");
		PlayerPrefs.Save();
        
        if(!PlayerPrefs.HasKey("levelMax"))
		{
			PlayerPrefs.SetInt("levelMax", 1);
			PlayerPrefs.Save();
			_LevelMax = 1;
		}
		else
		{
			_LevelMax = PlayerPrefs.GetInt("levelMax");
		}
		LoadVehicleSelect();
		_HighScoresButton.SetActive(false);
	}

	public void CreditsButton()
	{
		_CreditsPanel.SetActive(true);
		_LevelSelect.SetActive(false);
	}

	public void BackFromCredits()
	{
		_CreditsPanel.SetActive(false);
		_LevelSelect.SetActive(true);
	}

	public void LogOutButton()
	{
	}

	public void HighscoresButton()
	{
	}
	
	
	public void OnWatchAdForCurrency()
	{
		if(AdManager.IsRewardedAdReady(RewardedAdNetwork.Chartboost, AdLocation.Default))
		{
			AdManager.ShowRewardedAd(RewardedAdNetwork.Chartboost, AdLocation.Default);
		}
	}


       
	
	private void EasyMobile_AdManager_RewardedAdCompleted(RewardedAdNetwork network, AdLocation location)
	{
		Debug.Log("EasyMobile_AdManager_RewardedAdCompleted " + network);

			if(network == RewardedAdNetwork.Chartboost)
			{
                UpdateCurrency(500);
			}
            else
			{
                LoadNextLevel(true);
			}

			AdManager.LoadRewardedAd(RewardedAdNetwork.Chartboost, AdLocation.Default);

			AdManager.LoadRewardedAd(RewardedAdNetwork.UnityAds, AdLocation.Default);

			AdManager.LoadRewardedAd(RewardedAdNetwork.AdMob, AdLocation.Default);
	}


	public void LikeButton()
	{
		MobileNativeRatingRequest.RequestRating();
	}

	public void RequestAd()
	{
		
	}

	public void AdStart()
	{
	}

	public void AdComplete()
	{
	}

	public void UpdateCurrency(int amountDelta)
	{
        if(amountDelta > 0)
		{
			if(!this._GameScreen2.activeSelf)
			{
				PlayCollectCoinSound();
			}
			CurrencyText.GetComponent<RectTransform>().DOScale(Vector3.one * 1.2f, 0.5f)
			.onComplete += OnCompleteScale;
		}
		else
		{
			CurrencyText.GetComponent<RectTransform>().DOScale(Vector3.one * 0.8f, 0.5f)
			.onComplete += OnCompleteScale;
		}
		
		Currency += amountDelta;
		CurrencyText.text = "$:" + Currency;
		PlayerPrefs.SetInt("$", Currency);
		PlayerPrefs.Save();
	}

	private void OnCompleteScale()
	{
		CurrencyText.GetComponent<RectTransform>().DOScale(Vector3.one, 0.5f);
	}

    public string GetGameName()
	{
		string gameName = _GameName.ToString();
		gameName = gameName.Remove(gameName.Length - 1,1);
		return gameName;
	}
}
