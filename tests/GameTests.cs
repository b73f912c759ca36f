/*
 * Drives the game's scripts from xUnit through the same Host that the example program uses. Each
 * fact sets the PlayerPrefs keys it relies on, loads a scene with Host.Load, and issues button,
 * enter and wait commands with Host.Do. It then checks objects found with FindObjectOfType, or
 * console text it has captured. Because a scene change clears the registry, objects are looked up
 * again after any command that loads a scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, through the scenes the example builds; they share PlayerPrefs and Time, so they
// stay in one class, run one after another, and set the keys each relies on.
public class GameTests {

	public GameTests () {
		// xUnit builds a new instance for each fact, so this runs before every test and undoes a
		// timeScale of 0 that an earlier pause may have left.
		Time.timeScale = 1;
	}

	static T Find<T> () where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType<T> ();
	}

	static string Output (Action act) {
		var was = Console.Out;
		var output = new StringWriter ();
		Console.SetOut (output);
		try {
			act ();
		} finally {
			// Restoring in finally keeps later output going to the real console even if the action
			// throws.
			Console.SetOut (was);
		}
		return output.ToString ();
	}

	static int[] Active (GameObject row) {
		// This returns the indexes of the active children: [2] when only the third vehicle shows.
		return Enumerable.Range (0, row.transform.childCount).Where (i => row.transform.GetChild (i).gameObject.activeInHierarchy).ToArray ();
	}

	static void AssertPointsAt (Transform arrow, Transform target) {
		var forward = arrow.rotation * Vector3.forward;
		var to = target.position - arrow.position;
		float length = MathF.Sqrt (to.x * to.x + to.y * to.y + to.z * to.z);
		// It rotates (0,0,1) by the arrow's rotation and compares it with the unit vector to the
		// target, using the summed absolute differences. With the identity rotation and the target
		// straight ahead on z, the sum is 0.
		Assert.True (MathF.Abs (forward.x - to.x / length) + MathF.Abs (forward.y - to.y / length) + MathF.Abs (forward.z - to.z / length) < 1e-3f);
	}

	static Garage_Manager FirstGarage (int earning) {
		PlayerPrefs.SetInt ("StartedFirstTime", 0);
		PlayerPrefs.SetInt ("TotalEarning", earning);
		for (int i = 0; i < 6; i++) {
			PlayerPrefs.SetInt ("CostAutoMobile" + i, 0);
			// "AutoMobile" + i + i joins strings, so vehicle 1's key is "AutoMobile11", which the
			// buying test reads.
			PlayerPrefs.SetInt ("AutoMobile" + i + i, 0);
		}
		Host.Load ("Garage");
		return Find<Garage_Manager> ();
	}

	static GameManager Episode () {
		// Choosing vehicle 2 before loading is why the episode tests expect child 2 of _Limos to
		// be the active one.
		PlayerPrefs.SetInt ("Auto", 2);
		Host.Load ("temp");
		return Find<GameManager> ();
	}

	static GameOver Over (string result, int unlocked, int current) {
		PlayerPrefs.SetString ("GameOver", result);
		PlayerPrefs.SetInt ("UnlockedEpisodes", unlocked);
		PlayerPrefs.SetInt ("CurrentEpisode", current);
		Host.Load ("GameOver");
		return Find<GameOver> ();
	}

	[Fact]
	public void MenuStartsTheAdsOpensTheStudioPageQuitsAndPlays () {
		var said = Output (() => {
			Host.Load ("Menu");
			Host.Do ("MenuManager.More_Games_Button");
			Host.Do ("MenuManager.Game_Quit");
		});
		Assert.Contains ("ads initialized", said);
		Assert.Contains ("open http://www.games.studio.example/", said);
		Assert.Contains ("quit", said);
		// This runs outside the capture; only the scene it opens is checked.
		Host.Do ("MenuManager.Play_Button");
		Assert.Equal ("Garage", Host.scene);
	}

	[Fact]
	public void GaragePricesOnceAndBrowsesBetweenItsEnds () {
		var garage = FirstGarage (0);
		Assert.Equal (new[] { 0, 3000, 3000, 3000, 3000, 3000 }, Enumerable.Range (0, 6).Select (i => PlayerPrefs.GetInt ("CostAutoMobile" + i)));
		Assert.Equal ("", garage._Curent_Auto_Price.text);
		Host.Do ("Garage_Manager.P");
		Assert.Equal (new[] { 0 }, Active (garage._Container));
		Host.Do ("Garage_Manager.N");
		Assert.Equal ("3000", garage._Curent_Auto_Price.text);
		Assert.False (garage._Next.GetComponent<Button> ().interactable);
		for (int i = 0; i < 6; i++)
			Host.Do ("Garage_Manager.N");
		Assert.Equal (new[] { 5 }, Active (garage._Container));
		// Reloading shows that a cost stays at 3000 once it has been set, rather than being priced
		// again.
		Host.Load ("Garage");
		Assert.Equal (3000, PlayerPrefs.GetInt ("CostAutoMobile5"));
	}

	[Fact]
	public void GarageBuysOnlyWithEnoughEarnings () {
		var garage = FirstGarage (2500);
		Host.Do ("Garage_Manager.N");
		Host.Do ("Garage_Manager._Buy_Auto");
		Assert.Equal (2500, PlayerPrefs.GetInt ("TotalEarning"));
		Assert.False (garage._Next.GetComponent<Button> ().interactable);
		Host.Do ("Garage_Manager.WatchThis");
		Host.Do ("Garage_Manager._Buy_Auto");
		Assert.Equal ("0", garage._TotalEarning.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("AutoMobile11"));
		Assert.True (garage._Next.GetComponent<Button> ().interactable);
		Assert.False (garage._Buy.activeInHierarchy);
	}

	[Fact]
	public void GarageNextKeepsTheVehicleAndBackOpensMenu () {
		FirstGarage (0);
		Host.Do ("Garage_Manager.N");
		Host.Do ("Garage_Manager.N");
		Host.Do ("Garage_Manager.Next");
		Assert.Equal (2, PlayerPrefs.GetInt ("Auto"));
		Assert.Equal ("EpisodeSelection", Host.scene);
		Host.Load ("Garage");
		Host.Do ("Garage_Manager.Back");
		Assert.Equal ("Menu", Host.scene);
	}

	[Fact]
	public void SelectionShowsThePriceAndNextKeepsTheVehicle () {
		FirstGarage (0);
		var selection = Find<MySelectionScript> ();
		Host.Do ("MySelectionScript.NextButton");
		Host.Do ("MySelectionScript.Buy_Or_NotBough");
		Assert.Equal ("3000", selection.AutoPrice.text);
		Assert.False (selection._Next.interactable);
		Host.Do ("MySelectionScript.Next");
		Assert.Equal (1, PlayerPrefs.GetInt ("Auto"));
		Assert.Equal ("EpisodeSelection", Host.scene);
	}

	[Fact]
	public void EpisodeSelectionUnlocksTheFirstAndOpensTheClickedEpisode () {
		PlayerPrefs.SetInt ("UnlockedEpisodes", 0);
		Host.Load ("EpisodeSelection");
		Assert.Equal (1, PlayerPrefs.GetInt ("UnlockedEpisodes"));
		PlayerPrefs.SetInt ("UnlockedEpisodes", 3);
		Host.Load ("EpisodeSelection");
		var buttons = Find<LevelSelectionManager> ()._Episode_Container.transform;
		Assert.Equal (new[] { true, true, true, false }, Enumerable.Range (0, 4).Select (i => buttons.GetChild (i).GetComponent<Button> ().interactable));
		// The click loads the episode scene, so each round first reloads selection; the argument
		// reaches the script as "Episode20" and so on.
		foreach (var episode in new[] { 20, 12, 2 }) {
			Host.Load ("EpisodeSelection");
			Host.Do ("LevelSelectionManager.Load_Episode_Clicked Episode" + episode);
			Assert.Equal (episode, PlayerPrefs.GetInt ("CurrentEpisode"));
			Assert.Equal ("temp", Host.scene);
		}
		Host.Load ("EpisodeSelection");
		Host.Do ("LevelSelectionManager.Back");
		Assert.Equal ("Garage", Host.scene);
	}

	[Fact]
	public void EpisodeStartsTheChosenLimoAtASpawnAndPointsAtAPickupStop () {
		var game = Episode ();
		var limos = game._Limos.transform;
		Assert.Equal (new[] { 2 }, Active (game._Limos));
		// From the x spacing in Vehicles, this means vehicle 2 now stands where vehicle 3, 4 or 5
		// was placed.
		Assert.Contains (limos.GetChild (2).position, new[] { 3, 4, 5 }.Select (i => limos.GetChild (i).position));
		int stop = Assert.Single (Active (game._Pickup_Stops));
		AssertPointsAt (Find<LookTar> ().transform, game._Pickup_Stops.transform.GetChild (stop).GetChild (3));
	}

	[Fact]
	public void PickupFreezesTheLimoAddsTimeThenEarnsAndPointsAtADropStop () {
		var game = Episode ();
		// Setting earnings after the load means the rise to 600 counts only what the pickup adds.
		PlayerPrefs.SetInt ("TotalEarning", 100);
		var timer = Find<TimeScript> ();
		float time = timer.time;
		var limo = game._Limos.transform.GetChild (2).GetComponent<Rigidbody> ();
		Host.Do ("enter Parking");
		Assert.True (limo.isKinematic);
		// The range leaves room for one or two 0.1 s frames of countdown around the 80 seconds
		// added.
		Assert.InRange (timer.time - time, 79.8f, 80f);
		// FindGameObjectWithTag sees only active objects, so null means the control object is
		// hidden or gone during parking.
		Assert.Null (GameObject.FindGameObjectWithTag ("control"));
		Host.Do ("wait 4");
		Assert.False (limo.isKinematic);
		Assert.NotNull (GameObject.FindGameObjectWithTag ("control"));
		Assert.Equal (600, PlayerPrefs.GetInt ("TotalEarning"));
		int stop = Assert.Single (Active (game._Drop_Stops));
		AssertPointsAt (Find<LookTar> ().transform, game._Drop_Stops.transform.GetChild (stop).GetChild (4));
	}

	[Fact]
	public void DropCompletesTheEpisodeFourSecondsLater () {
		Episode ();
		Host.Do ("enter Parking");
		Host.Do ("wait 4");
		Host.Do ("enter ParkingDrop");
		// Counting enter's own frame, 3.6 s of frames have run after this wait and 4.1 s after the
		// next, bracketing the four seconds.
		Host.Do ("wait 3.5");
		Assert.Equal ("temp", Host.scene);
		Host.Do ("wait 0.5");
		Assert.Equal ("GameOver", Host.scene);
		Assert.True (Find<GameOver> ()._Episode_Completed.activeInHierarchy);
	}

	[Fact]
	public void CrashShowsTheFailedEpisodeWithNothingEarned () {
		Episode ();
		Host.Do ("enter LimitOut");
		Assert.Equal ("GameOver", Host.scene);
		var over = Find<GameOver> ();
		Assert.True (over._Episode_Failed.activeInHierarchy);
		Assert.Equal ("0", over.Earning.text);
	}

	[Fact]
	public void PauseStopsTimeUntilContinueAndRestartAndMenuRunTimeAgain () {
		// Menu runs the ad initialization first; the Advertisement stub's isReady stays false
		// until then.
		Host.Load ("Menu");
		var game = Episode ();
		var timer = Find<TimeScript> ();
		var said = Output (() => {
			Host.Do ("GameManager._Pause");
			Host.Do ("GameManager.Horn");
		});
		Assert.Contains ("ad shown", said);
		Assert.Contains ("sound horn", said);
		Assert.True (game._Pause_Screen.activeInHierarchy);
		float time = timer.time;
		Host.Do ("wait 1");
		// An exact match needs a deltaTime of 0, since Frame scales each frame's seconds by
		// timeScale.
		Assert.Equal (time, timer.time);
		Host.Do ("GameManager._Continue");
		Assert.False (game._Pause_Screen.activeInHierarchy);
		Host.Do ("wait 1");
		Assert.True (timer.time < time);
		Host.Do ("GameManager._Pause");
		Host.Do ("GameManager._Restart");
		// _Restart reloads the scene, so a new GameManager replaces the old one.
		Assert.NotSame (game, Find<GameManager> ());
		Assert.Equal (1, Time.timeScale);
		Host.Do ("GameManager._Pause");
		Host.Do ("GameManager._Menu");
		Assert.Equal ("Menu", Host.scene);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void GameOverUnlocksAfterTheNewestEpisodeOnlyAndLoadsTheChosenScene () {
		// Cases: 3 unlocked with episode 3 finished gives 4; 20 with 20 stays 20; 4 with episode 1
		// stays 4.
		var over = Over ("MissionCompleted", 3, 3);
		Assert.Equal (4, PlayerPrefs.GetInt ("UnlockedEpisodes"));
		Assert.True (over.Next.interactable);
		Over ("MissionCompleted", 20, 20);
		Assert.Equal (20, PlayerPrefs.GetInt ("UnlockedEpisodes"));
		over = Over ("MissionCompleted", 4, 1);
		Assert.Equal (4, PlayerPrefs.GetInt ("UnlockedEpisodes"));
		Assert.True (over.Next.interactable);
		Host.Do ("GameOver._Next_Episode");
		Assert.Equal (2, PlayerPrefs.GetInt ("CurrentEpisode"));
		Assert.Equal ("temp", Host.scene);
		Over ("Crashed", 4, 1);
		Host.Do ("GameOver.Restart");
		Assert.Equal ("temp", Host.scene);
		Over ("Crashed", 4, 1);
		Host.Do ("GameOver.Menu");
		Assert.Equal ("Menu", Host.scene);
	}
}
