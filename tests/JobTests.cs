/*
 * Drives the game end to end through text commands passed to Host.Run, such as "tap", "wait 2.5",
 * "hold W 0.5", "press MenuManager.LoadLevel 3", "set Motorcycle_Controller.body.position
 * 100,1,0", "enter CheckPoint" and "relaunch", then checks screens, labels, saved prefs and logged
 * lines. Commands run strictly in the order given, and the waits between them are what let timed
 * steps and coroutines move on before an assertion reads the state. The constructor runs before
 * every test, so each one starts from its own Host.Build and its own empty log. The M, Bike and
 * Select shortcuts read the current instances afresh on each use, so after a relaunch or a level
 * load they give whatever instance is then current.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/JOBS.md, on the start's scene and commands, then the rules they rest on.
public class JobTests
{
	/// <summary>
	/// Console output lands here, and the stub Debug.Log and Application.OpenURL write to the
	/// console, so tests check logged lines such as "Banner ad shown" by searching this text.
	/// </summary>
	readonly StringWriter _Log = new StringWriter();
	static MenuManager M => MenuManager.Instance;
	static Motorcycle_Controller Bike => Motorcycle_Controller.Instance;
	static VehicleSelectController Select => M._VehicleSelectController.GetComponent<VehicleSelectController>();
	static float PageX(GameObject page) => page.GetComponent<RectTransform>().anchoredPosition.x;

	public JobTests()
	{
		// Console.SetOut is process-wide and the engine stubs keep their state in static fields,
		// which is why test parallelization is switched off for the assembly.
		System.Console.SetOut(_Log);
		Host.Build();
	}

	/// <summary>
	/// Each line runs to completion before the next, so every command sees the state the previous
	/// one left behind.
	/// </summary>
	static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Host.Run(line);
		}
	}

	// From the main menu through level select into level n, past its countdown.
	static void Play(int level = 1) => Run("tap", "press MenuManager.LoadLevelSelect", "wait 0.7", "press MenuManager.LoadLevel " + level, "wait 2.5", "tap", "wait 2");

	[Fact]
	public void StartTheGame()
	{
		// The pref is set before the relaunch so the launch reads it back, and the label shows it
		// as "$:" followed by the amount.
		PlayerPrefs.SetInt("$", 250);
		Run("relaunch", "wait 2");
		Assert.Equal("$:250", M.CurrencyText.text);
		// On a fresh save the highest unlocked level starts at 1.
		Assert.Equal(1, PlayerPrefs.GetInt("levelMax"));
		Assert.Equal("Offroad I", M._SubTitleText.text);
		Assert.Equal(new Vector3(0, 5, -10), Camera.main.transform.position);
		Assert.NotNull(GameObject.Find("BG(Clone)"));
		Assert.InRange(M._MusicAudioSource.volume, 0.4f, 0.42f);
	}

	[Fact]
	public void LeaveTheMainMenu()
	{
		// One tap leaves the main menu for vehicle select and hides every other screen, including
		// the login panel.
		Run("tap");
		Assert.True(M._VehicleSelect.activeSelf && M._VehicleSelectController.activeInHierarchy);
		Assert.False(M._MainMenu.activeSelf || M._LevelSelect.activeSelf || M._GameScreen2.activeSelf || M._LoginPanel.activeSelf);
		Run("relaunch", "press MenuManager.OnlineSavesButton");
		Assert.False(M._LoginPanel.activeSelf);
		// levelMax is written after the relaunch, yet _LevelMax reads 4, so pressing
		// LocalSavesButton reloads the saved progress at that moment.
		PlayerPrefs.SetInt("levelMax", 4);
		Run("press MenuManager.LocalSavesButton");
		Assert.Equal("LocalSave", PlayerPrefs.GetString("CurrentMode"));
		Assert.Equal(4, M._LevelMax);
		Assert.True(M._VehicleSelect.activeSelf);
	}

	[Fact]
	public void BrowseVehiclesWrapsAtBothEnds()
	{
		// Stepping back from vehicle 0 wraps to the last of the three, index 2, which is locked:
		// its price shows as $800 and the buy button comes up together with NoText.
		Run("tap", "press VehicleSelectController.VehicleButtonPressed -1");
		Assert.Equal(2, PlayerPrefs.GetInt("VehicleIndex"));
		Assert.Equal(new[] { false, false, true }, Select._Vehicles.Select(v => v.activeSelf));
		Assert.Equal(1f, Select._TopSpeedSlider.value);
		Assert.Equal(0.6f, Select._HandlingSlider.value);
		Assert.Equal("$800", Select.PriceText.text);
		Assert.True(Select.BuyButton.activeSelf && Select.NoText.activeSelf);
		// Stepping forward from index 2 wraps to 0; that vehicle is owned, so the price is blank
		// and no buy button shows.
		Run("press VehicleSelectController.VehicleButtonPressed 1");
		Assert.Equal(0, PlayerPrefs.GetInt("VehicleIndex"));
		Assert.False(Select.BuyButton.activeSelf);
		Assert.Equal("", Select.PriceText.text);
	}

	[Fact]
	public void BuyAVehicleOnlyWithEnoughCash()
	{
		PlayerPrefs.SetInt("$", 350);
		// With 350 cash, buying vehicle 1 leaves 50, so it cost 300 and is recorded under
		// VehicleUnlocked1.
		Run("relaunch", "tap", "press VehicleSelectController.VehicleButtonPressed 1", "press VehicleSelectController.OnBuyButtonPressed");
		Assert.Equal(50, PlayerPrefs.GetInt("$"));
		Assert.True(PlayerPrefs.HasKey("VehicleUnlocked1"));
		Assert.False(Select.BuyButton.activeSelf);
		// Stepping on to vehicle 2 and trying to buy it with 50 of the 800 changes nothing: no
		// cash is taken and no unlock key is written.
		Run("press VehicleSelectController.VehicleButtonPressed 1", "press VehicleSelectController.OnBuyButtonPressed");
		Assert.Equal(50, M.Currency);
		Assert.False(PlayerPrefs.HasKey("VehicleUnlocked2"));
		Assert.True(Select.BuyButton.activeSelf && Select.NoText.activeSelf);
	}

	[Fact]
	public void ChooseAColour()
	{
		// The toggle is switched on first and ColorToggle then applies it, swapping both materials
		// to the blue textures and saving "Blue".
		Run("tap", "set Toggle:Blue.isOn true", "press VehicleSelectController.ColorToggle");
		Assert.Same(Engine.Assets["Textures/BlueHelmet"], Select.MXHelmet.mainTexture);
		Assert.Same(Engine.Assets["Textures/BlueBody"], Select.MXBody.mainTexture);
		Assert.Equal("Blue", PlayerPrefs.GetString("Color"));
		// After the relaunch the saved colour is restored, and Single fails unless exactly one
		// toggle, the blue one, is on.
		Run("relaunch", "tap");
		Assert.Equal("Blue", Select.ColorToggleGroup.ActiveToggles().Single().name);
	}

	[Fact]
	public void WatchAnAdForCash()
	{
		Run("tap");
		Assert.True(Select.WatchAdForCashButton.activeSelf);
		// A watched rewarded ad brings the cash to 500, both in the label and in the saved pref.
		Run("press MenuManager.OnWatchAdForCurrency");
		Assert.Equal("$:500", M.CurrencyText.text);
		Assert.Equal(500, PlayerPrefs.GetInt("$"));
		Assert.True(AdManager.IsRewardedAdReady(RewardedAdNetwork.Chartboost, AdLocation.Default));
		// With no network holding an ad the button stays hidden and a press adds nothing; cash
		// still reads 500, which also shows the earlier reward survived the relaunch.
		Run("relaunch", "set AdManager.NetworksHaveAds false", "tap", "press MenuManager.OnWatchAdForCurrency");
		Assert.False(Select.WatchAdForCashButton.activeSelf);
		Assert.Equal(500, M.Currency);
	}

	[Fact]
	public void LevelSelect()
	{
		// Choosing vehicle 1 before opening level select makes entry 1 the vehicle prefab and also
		// the ghost's playback prefab.
		Run("tap", "press VehicleSelectController.VehicleButtonPressed 1", "press MenuManager.LoadLevelSelect", "wait 0.7");
		Assert.Equal(Enumerable.Range(1, 10), M._Levels1_10.GetComponentsInChildren<LevelButtonScript>().Select(b => b._LevelNumber));
		Assert.Equal(Enumerable.Range(11, 10), M._Levels11_20.GetComponentsInChildren<LevelButtonScript>().Select(b => b._LevelNumber));
		// The first page sits on screen at x 0 and the second waits 1500 to the right, with only
		// the first page's arrow shown.
		Assert.Equal(0, PageX(M._Levels1_10));
		Assert.Equal(1500, PageX(M._Levels11_20));
		Assert.True(M._Levels1_10Arrow.activeSelf && !M._Levels11_20Arrow.activeSelf);
		Assert.Contains("Banner ad shown", _Log.ToString());
		Assert.Same(M._VehiclePrefabs[1], M._VehiclePrefab);
		Assert.Same(M._GhostPrefabs[1].GetComponent<InputVCR>(), M._PlayButton.playbackCharacterPrefab);
	}

	[Fact]
	public void SwitchLevelPage()
	{
		// A swipe moves both pages 1500 left, so page two lands on 0 and its arrow replaces the
		// first one.
		Run("tap", "press MenuManager.LoadLevelSelect", "wait 0.7", "swipe", "wait 0.6");
		Assert.Equal(-1500, PageX(M._Levels1_10));
		Assert.Equal(0, PageX(M._Levels11_20));
		Assert.True(M._Levels11_20Arrow.activeSelf && !M._Levels1_10Arrow.activeSelf);
		// The green of 0.92 is that of Color.yellow, so the active page's button text turns yellow
		// and its button grows to 1.1; white (green 1) and scale 1 mark the inactive one.
		Assert.Equal(0.92f, M._Levels11_20Button.GetComponentInChildren<Text>().color.g, 3);
		Assert.Equal(1.1f, M._Levels11_20Button.transform.localScale.x, 3);
		// Going back slides rather than jumps: after 0.25 s page one lies strictly between -1500
		// and 0, and after 0.55 s it is at 0 with page two's button back to normal.
		Run("press MenuManager.OnLevelsButtonPressed 0", "wait 0.25");
		Assert.InRange(PageX(M._Levels1_10), -1499, -1);
		Run("wait 0.3");
		Assert.Equal(0, PageX(M._Levels1_10));
		Assert.Equal(1f, M._Levels11_20Button.GetComponentInChildren<Text>().color.g, 3);
		Assert.Equal(1f, M._Levels11_20Button.transform.localScale.x, 3);
	}

	[Fact]
	public void PressALevelButton()
	{
		// Level 2 is still locked on a fresh save, so pressing it leaves level select open and
		// loads no Level object; its label, on the second button, reads "2".
		Run("tap", "press MenuManager.LoadLevelSelect", "wait 0.7", "level 2", "wait 2.5");
		Assert.Equal("2", M._Levels1_10.GetComponentsInChildren<Text>()[1].text);
		Assert.True(M._LevelSelect.activeSelf);
		Assert.Null(GameObject.FindGameObjectWithTag("Level"));
		Run("level 1", "wait 2.5");
		Assert.Equal("Level1(Clone)", GameObject.FindGameObjectWithTag("Level").name);
	}

	[Fact]
	public void LoadAndStartALevel()
	{
		Play();
		// Loading another level from inside one shows the load screen within 0.1 s; after 2.5 s in
		// all, exactly one level and one player exist, with the bike back at (0, 1, 0).
		Run("press MenuManager.LoadLevel 3", "wait 0.1");
		Assert.True(M._LoadScreen.activeSelf && !M._GameScreen2.activeSelf);
		Assert.Equal("LOADING", M._LoadingLabel.text);
		Run("wait 2.4");
		Assert.Equal("Level3(Clone)", GameObject.FindGameObjectsWithTag("Level").Single().name);
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		Assert.Equal(new Vector3(0, 1, 0), Bike.body.position);
		Assert.Equal(new[] { "LEVEL 3", "FINISH LINE: 300m", "00:00:00", "TAP TO START" }, new[] { M._LevelLabel, M._DistanceLabel, M._TimeLabel, M._LoadingLabel }.Select(t => t.text));
		// The count is taken before the tap so the four countdown sounds (3, 2, 1, GO) can be
		// checked as exactly sounds + 4, the last one being the countdown clip.
		int sounds = M._SFXSource.oneShots;
		Run("tap");
		Assert.Equal("3", M._LoadingLabel.text);
		Run("wait 0.6");
		Assert.Equal("2", M._LoadingLabel.text);
		Run("wait 0.5");
		Assert.Equal("1", M._LoadingLabel.text);
		Run("wait 0.5");
		Assert.Equal("GO", M._LoadingLabel.text);
		Assert.Equal(sounds + 4, M._SFXSource.oneShots);
		Assert.Same(M._CountDownClip, M._SFXSource.lastOneShot);
		Assert.True(M._GameScreen1.activeSelf && M._GameScreen2.activeSelf && !M._LoadScreen.activeSelf);
		Assert.False(Bike.frontWheel.freezeRotation || Bike.rearWheel.freezeRotation);
	}

	[Fact]
	public void Ride()
	{
		Play();
		// Holding W with the front wheel grounded spins the wheels clockwise (negative z), the
		// rear at 0.8 of the front, and leaves the accelerate flag off, since that flag is set by
		// the on-screen button.
		Run("set Motorcycle_Controller.frontGround true", "hold W 0.5");
		Assert.True(Bike.frontWheel.angularVelocity.z < 0);
		Assert.Equal(0.8f, Bike.rearWheel.angularVelocity.z / Bike.frontWheel.angularVelocity.z, 2);
		Assert.False(Bike.accelerate);
		Assert.True(M._IsOnGround);
		// Zeroed wheels in the air under the accelerate button spin at a rear-to-front ratio of
		// 0.4; the throttle sound goes to full volume with a raised pitch, exhaust emits 20 and
		// dirt none.
		Run("set Motorcycle_Controller.frontGround false", "set Motorcycle_Controller.rearWheel.angularVelocity 0,0,0",
			"set Motorcycle_Controller.frontWheel.angularVelocity 0,0,0", "press MenuManager.AccelerateStart", "wait 0.5");
		Assert.Equal(0.4f, Bike.rearWheel.angularVelocity.z / Bike.frontWheel.angularVelocity.z, 2);
		Assert.False(M._IsOnGround);
		Assert.Equal(1, Bike._ThrottleAudio.volume);
		Assert.InRange(Bike._ThrottleAudio.pitch, 1.01f, 1.5f);
		Assert.Equal(20, Bike.exhaustParticle.emission.rate);
		Assert.Equal(0, Bike.dirtParticle.emission.rate);
		// Releasing the throttle drops to the idle sound at 0.2 and an exhaust rate of 1, while
		// the left button turns the body counter-clockwise (positive z).
		Run("press MenuManager.AccelerateStop", "press MenuManager.LeftStart", "wait 0.2");
		Assert.Equal(0.2f, Bike._IdleAudio.volume);
		Assert.Equal(1, Bike.exhaustParticle.emission.rate);
		Assert.True(Bike.left && Bike.body.angularVelocity.z > 0);
		// The D key tilts the body clockwise without setting the left or right flags, which only
		// the buttons set.
		Run("press MenuManager.LeftStop", "hold D 0.3");
		Assert.False(Bike.left || Bike.right);
		Assert.True(Bike.body.angularVelocity.z < 0);
		string time = M._TimeLabel.text;
		// Moving the bike to x 100 on this 300 m course leaves 300 - 100 = 200 m on the label, and
		// the timer has moved on by then.
		Run("set Motorcycle_Controller.body.position 100,1,0", "wait 0.1");
		Assert.NotEqual(time, M._TimeLabel.text);
		Assert.Equal("FINISH LINE: 200m", M._DistanceLabel.text);
	}

	[Fact]
	public void FlipBonusOncePerFlip()
	{
		Play();
		// The first pass turns through 215, 330 and 10, the second jumps from 215 straight to 10,
		// and only 10 currency is earned in all.
		foreach (int z in new[] { 215, 330, 10, 215, 10 })
		{
			Run("set Motorcycle_Controller.body.rotation 0,0," + z, "wait 0.05");
		}
		Assert.Equal(10, M.Currency);
	}

	[Fact]
	public void Boost()
	{
		Play();
		// A boost of 2 plays the boost clip and raises both wheels' spin limit to 60.
		Run("press Motorcycle_Controller.Boost 2");
		Assert.Same(M._BoostClip, M._SFXSource.lastOneShot);
		Assert.Equal(60, Bike.rearWheel.maxAngularVelocity);
		Assert.Equal(60, Bike.frontWheel.maxAngularVelocity);
		// After 2.1 s, just past the 2 given, the rear limit is back at 30.
		Run("wait 2.1");
		Assert.Equal(30, Bike.rearWheel.maxAngularVelocity);
	}

	[Fact]
	public void Ollie()
	{
		Play();
		// Two ollies in a row lift the body to 20, not 40: the second press adds nothing.
		Run("press Motorcycle_Controller.Ollie", "press Motorcycle_Controller.Ollie");
		Assert.Equal(20, Bike.body.velocity.y, 3);
		// After 1.1 s another ollie works again and adds 20 more, giving 40.
		Run("wait 1.1", "press Motorcycle_Controller.Ollie");
		Assert.Equal(40, Bike.body.velocity.y, 3);
	}

	[Fact]
	public void CheckpointAndRestart()
	{
		Play();
		// Reaching the checkpoint saves its name and the current level time under keys ending in
		// the level number, 1.
		Run("set Motorcycle_Controller.body.position 100,1,0", "enter CheckPoint");
		float time = M._LevelTimer;
		Assert.Equal("CheckPoint", PlayerPrefs.GetString("CheckPoint1"));
		Assert.Equal(time, PlayerPrefs.GetFloat("CheckPointTime1"));
		// Restarting with R puts the bike at (100, 2, 0), restores the checkpoint time and places
		// a Flag.
		Run("hold R 0.05", "wait 2.5");
		Assert.Equal(new Vector3(100, 2, 0), Bike.body.position);
		Assert.Equal(time, M._LevelTimer);
		Assert.NotNull(GameObject.Find("Flag"));
		// A full restart through the restart buttons goes back to (0, 1, 0), deletes the
		// checkpoint key and removes the Flag.
		Run("tap", "wait 2", "press MenuManager.RestartButtonStart", "wait 1.2", "press MenuManager.RestartButtonEnd", "wait 2.5");
		Assert.Equal(new Vector3(0, 1, 0), Bike.body.position);
		Assert.False(PlayerPrefs.HasKey("CheckPoint1"));
		Assert.Null(GameObject.Find("Flag"));
	}

	[Fact]
	public void Crash()
	{
		Play();
		Vector3 camera = Camera.main.transform.position;
		// Ads are switched off so the crash screen runs its countdown instead of offering an ad.
		Run("set AdManager.NetworksHaveAds false", "set Motorcycle_Controller.body.velocity 1,2,0", "press Motorcycle_Controller.Crashed");
		Motorcycle_Controller bike = Bike;
		// The rider is thrown at five times the bike's speed: (1, 2, 0) becomes (5, 10, 0).
		Assert.Equal(new Vector3(5, 10, 0), bike.rider.velocity);
		Assert.DoesNotContain(bike.rider.GetComponentsInChildren<Rigidbody>(), b => b.isKinematic);
		Assert.Null(bike._Anchors[0].connectedBody);
		Assert.False(bike.isControllable);
		Assert.Equal(0, bike._ThrottleAudio.volume + bike._IdleAudio.volume);
		Assert.Null(Camera.main.GetComponent<CameraController>().target);
		Assert.NotEqual(camera, Camera.main.transform.position);
		// One second later the camera is back where it was and time runs slowed, between 0.3 and
		// 0.7 of normal, with no crash screen yet.
		Run("wait 1");
		Assert.Equal(camera, Camera.main.transform.position);
		Assert.InRange(Time.timeScale, 0.3f, 0.7f);
		Assert.False(M._CrashedScreen.activeSelf);
		// At 2.4 s the crash screen shows a countdown label of 1 to 3, without its sub screen.
		Run("wait 1.4");
		Assert.True(M._CrashedScreen.activeSelf && !M._CrashedSubScreen.activeSelf);
		Assert.Matches("RESTART CHECKPOINT\n[1-3]\nTAP FOR MORE", M._CrashedLabel.text);
		// When the countdown runs out the checkpoint restart begins: the load screen is shown and
		// the crash screen gone.
		Run("wait 2.5");
		Assert.True(M._LoadScreen.activeSelf && !M._CrashedScreen.activeSelf);
	}

	[Fact]
	public void CountdownGivesWayToAKeyOrAReadyAd()
	{
		Play();
		// Any key pressed during the countdown stops it: 3 s later the sub screen is open, the
		// label hidden and nothing reloaded.
		Run("set AdManager.NetworksHaveAds false", "press Motorcycle_Controller.Crashed", "wait 2.5", "hold A 0.05", "wait 3");
		Assert.True(M._CrashedSubScreen.activeSelf && !M._CrashedLabel.gameObject.activeSelf && !M._LoadScreen.activeSelf);
		// With an ad ready the crash goes straight to the sub screen with the skip-level choice.
		Run("press MenuManager.PlayAgain", "wait 2.5", "tap", "wait 2", "set AdManager.NetworksHaveAds true", "press Motorcycle_Controller.Crashed", "wait 2.5");
		Assert.True(M._SkipLevel.activeSelf && M._CrashedSubScreen.activeSelf);
	}

	[Fact]
	public void InterstitialEveryThirdCrash()
	{
		Play();
		Run("set AdManager.NetworksHaveAds false");
		// The log keeps growing across the loop, so the count is cumulative: 0 after the first and
		// second crash, 1 after the third.
		for (int i = 0; i < 3; i++)
		{
			Run("press Motorcycle_Controller.Crashed", "wait 2.5");
			// Each round waits out the restart countdown, then taps and waits for the level to
			// start again.
			Assert.Equal(i == 2 ? 1 : 0, Regex.Matches(_Log.ToString(), "Interstitial ad shown").Count);
			Run("wait 4.5", "tap", "wait 2");
		}
	}

	[Fact]
	public void SkipALevel()
	{
		Play();
		// Skipping after a crash plays a rewarded ad and then loads level 2.
		Run("press Motorcycle_Controller.Crashed", "wait 2.5", "press MenuManager.SkipLevel", "wait 2.5");
		Assert.Contains("Rewarded ad shown: AdMob", _Log.ToString());
		Assert.Equal("Level2(Clone)", GameObject.FindGameObjectWithTag("Level").name);
	}

	[Fact]
	public void FinishKeepsOnlyABetterTime()
	{
		Play();
		// Finishing shows the win screen with the time label's text, saves the time as best1, pays
		// 100, unlocks level 2 and clears the checkpoint.
		Run("set Motorcycle_Controller.body.position 100,1,0", "enter CheckPoint", "wait 1", "press MenuManager.Finished");
		float best = PlayerPrefs.GetFloat("best1");
		Assert.True(M._WinScreen.activeSelf && !M._GameScreen2.activeSelf);
		Assert.Equal("YOUR TIME: " + M._TimeLabel.text, M._WinLabel.text);
		Assert.Equal(M._LevelTimer, best);
		Assert.Equal(100, M.Currency);
		Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
		Assert.False(PlayerPrefs.HasKey("CheckPoint1"));
		// This run lasts 4 s after the tap against about 3 s for the first, so the slower time
		// neither replaces best1 nor pays.
		Run("press MenuManager.PlayAgain", "wait 2.5", "tap", "wait 4", "press MenuManager.Finished");
		Assert.Equal(best, PlayerPrefs.GetFloat("best1"));
		Assert.Equal(100, M.Currency);
		// At 1.6 s after the tap the run beats the saved best, which is replaced, and pays another
		// 100, making 200.
		Run("press MenuManager.PlayAgain", "wait 2.5", "tap", "wait 1.6", "press MenuManager.Finished");
		Assert.True(PlayerPrefs.GetFloat("best1") < best);
		Assert.Equal(200, M.Currency);
	}

	[Fact]
	public void NextLevel()
	{
		Play();
		// Going on from level 1 to 2 asks for no rating.
		Run("press MenuManager.Finished", "press MenuManager.LoadNextLevelButtonPress", "wait 2.5");
		Assert.Equal("Level2(Clone)", GameObject.FindGameObjectWithTag("Level").name);
		Assert.DoesNotContain("Rating requested", _Log.ToString());
		// Going on from level 2 to 3 requests a rating.
		Run("tap", "wait 2", "press MenuManager.Finished", "press MenuManager.LoadNextLevelButtonPress", "wait 2.5");
		Assert.Equal(3, M._LevelNumber);
		Assert.Contains("Rating requested", _Log.ToString());
		// Going on from level 20 opens level select instead of loading, and the level number stays
		// 20.
		Run("press MenuManager.LoadLevel 20", "wait 2.5", "tap", "wait 2", "press MenuManager.Finished", "press MenuManager.LoadNextLevelButtonPress", "wait 0.7");
		Assert.True(M._LevelSelect.activeSelf && !M._LoadScreen.activeSelf);
		Assert.Equal(20, M._LevelNumber);
	}

	[Fact]
	public void PauseAndMainMenu()
	{
		Play();
		// Escape pauses: after 0.5 s the pause screen is up, time scale is 0 and the level timer
		// has not moved.
		Run("hold Escape 0.05");
		float time = M._LevelTimer;
		Run("wait 0.5");
		Assert.True(M._PausedScreen.activeSelf && !M._GameScreen2.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(time, M._LevelTimer);
		Run("hold Escape 0.05");
		Assert.True(M._GameScreen2.activeSelf && !M._PausedScreen.activeSelf);
		Assert.Equal(1, Time.timeScale);
		// Leaving for the main menu from pause removes the player and sets the time scale back to
		// 1.
		Run("press MenuManager.PausePressed", "press MenuManager.LoadMainMenu", "wait 0.1");
		Assert.True(M._MainMenu.activeSelf);
		Assert.Null(GameObject.FindGameObjectWithTag("Player"));
		Assert.Equal(1, Time.timeScale);
		// A fresh play after the main menu starts without a ghost.
		Play();
		Assert.Null(GameObject.Find("Ghost0(Clone)"));
	}

	[Fact]
	public void SoundOnAndOff()
	{
		// Each press flips the sound, muting the listener (volume 0) and then restoring it (volume
		// 1), with the label following.
		Run("press MenuManager.SoundButton");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("SOUND: Off", M._SoundLabel.text);
		Run("press MenuManager.SoundButton");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("SOUND: On", M._SoundLabel.text);
	}

	[Fact]
	public void GhostFollowsTheLastRun()
	{
		Play();
		// Two positions are recorded during the run, then the restart brings the ghost in shortly
		// after the countdown.
		Run("set Motorcycle_Controller.body.position 10,1,0", "wait 0.1", "set Motorcycle_Controller.body.position 20,1,0", "wait 0.1",
			"press MenuManager.Restart", "wait 2.5", "tap", "wait 1.55");
		Transform ghost = GameObject.Find("Ghost0(Clone)").transform;
		var seen = new System.Collections.Generic.HashSet<float>();
		for (int i = 0; i < 60; i++)
		{
			Run("wait 0.01");
			seen.Add(ghost.position.x);
		}
		// Superset checks that every x seen over 0.6 s is one of 0, 10 and 20, so the ghost only
		// takes recorded positions.
		Assert.Superset(new System.Collections.Generic.HashSet<float> { 0, 10, 20 }, seen);
		// Five seconds later the ghost has been removed.
		Run("wait 5");
		Assert.Null(GameObject.Find("Ghost0(Clone)"));
	}

	[Fact]
	public void LevelObjects()
	{
		Play(2);
		// Level 2 mirrors its background (x scale -1) and sets its own fog colour.
		Assert.Equal(-1, GameObject.Find("BG(Clone)").transform.localScale.x);
		Assert.Equal(new Color(0.6f, 0.7f, 0.8f), RenderSettings.fogColor);
		// Touching the mine throws the bike up at 100, removes the mine and parents an explosion
		// to the bike.
		Run("enter Mine", "wait 0.05");
		Assert.Equal(100, Bike.body.velocity.y, 3);
		Assert.Null(GameObject.Find("Mine"));
		Assert.Contains(Bike.transform.Cast<Transform>(), t => t.name == "Explosion(Clone)");
		GameObject trigger = GameObject.Find("RockTrigger");
		Rigidbody rock = GameObject.Find("Rock").GetComponent<Rigidbody>();
		// A collider other than the player's, here the finish line's, leaves the rock kinematic.
		trigger.SendMessage("OnTriggerEnter", GameObject.Find("Finish").GetComponent<Collider>());
		Assert.True(rock.isKinematic);
		// The player entering the trigger frees the rock, which starts falling at -0.002.
		Run("enter RockTrigger", "enter RockTrigger");
		Assert.False(rock.isKinematic);
		Assert.Equal(-0.002f, rock.velocity.y, 5);
	}

	[Fact]
	public void LinksAndSharing()
	{
		// Each link button only logs an OpenURL line, the screenshot share and the rating request
		// log their own lines, and the short wait lets the screenshot step finish.
		Run("press MenuManager.MoreGamesButton1", "press MenuManager.GooglePlayButton", "press MenuManager.FBButton", "press MenuManager.PostScreenShot", "wait 0.05", "press MenuManager.LikeButton");
		string log = _Log.ToString();
		Assert.Contains("OpenURL http://www.appstore.com/examplestudio", log);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.examplestudio.quadbike3d", log);
		Assert.Contains("OpenURL http://www.facebook.com/examplestudio", log);
		Assert.Contains("Screenshot shared: screenshot, https://itunes.apple.com/", log);
		Assert.Contains("Rating requested", log);
	}

	[Fact]
	public void Credits()
	{
		// Credits replace level select, and going back brings level select back.
		Run("tap", "press MenuManager.LoadLevelSelect", "press MenuManager.CreditsButton");
		Assert.True(M._CreditsPanel.activeSelf && !M._LevelSelect.activeSelf);
		Run("press MenuManager.BackFromCredits");
		Assert.True(M._LevelSelect.activeSelf && !M._CreditsPanel.activeSelf);
	}
}
