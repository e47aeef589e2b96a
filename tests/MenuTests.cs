/*
 * Drives the main menu and level selection scenes and checks their dialogs, saved prefs, opened
 * URLs and loaded level names. The scene, timers, PlayerPrefs and Application fields are static,
 * so the assembly-wide attribute below runs tests one at a time. The constructor resets them
 * before each test, but prefs set within a test survive every LoadLevel in it. StartMenu loads
 * "MainMenu" to empty the scene before building the menu, then runs one frame so the scripts'
 * Start runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// main menu and level selection
public class MenuTests {
	public MenuTests() { Engine.Reset(); }

	static MainMenuScriptNew StartMenu() {
		Application.LoadLevel("MainMenu");
		MainMenuScriptNew menu = Scenes.MainMenu();
		Engine.Tick(0.1f);
		return menu;
	}

	[Fact]
	public void StartShowsTheMenuAndAsksForARatingOnEveryThirdStart() {
		// Prefs carry over between the six starts, and the dialog is expected on the third and
		// sixth.
		Assert.Equal(new[] { false, false, true, false, false, true }, Enumerable.Range(0, 6).Select(n => StartMenu().RateUsDialog.activeSelf));
		MainMenuScriptNew menu = StartMenu();
		Assert.True(Advertisement.isInitialized && menu.MainMenuButtons.activeSelf && !menu.ExitDialog.activeSelf);
	}

	[Fact]
	public void PlayLoadsModeSelection() {
		MainMenuScriptNew menu = StartMenu();
		AudioSource click = GameObject.Find("buttonclick").GetComponent<AudioSource>();
		menu.PlayButtonClicked();
		Assert.True(click.isPlaying);
		Assert.Equal("ModeSelection", Application.loadedLevelName);
	}

	[Fact]
	public void LaterClosesTheRateDialogAndLikeRatesForGood() {
		PlayerPrefs.SetInt("ShowRateDialog", 3);
		MainMenuScriptNew menu = StartMenu();
		menu.LaterButtonClicked();
		Assert.True(!menu.RateUsDialog.activeSelf && menu.MainMenuButtons.activeSelf && Application.openedURL == null);
		menu.LikeButtonClicked();
		Assert.Equal("market://details?id=com.melnera.kids.toy.car.parking", Application.openedURL);
		PlayerPrefs.SetInt("ShowRateDialog", 6);
		// After Like, a later start with the count at 6 is expected to keep the dialog closed.
		Assert.False(StartMenu().RateUsDialog.activeSelf);
	}

	[Fact]
	public void SettingsOpenOverTheMenuAndOkClosesThem() {
		MainMenuScriptNew menu = StartMenu();
		menu.SettingbuttonClicked();
		Assert.True(menu.SettingDialouge.activeSelf && !menu.MainMenuButtons.activeSelf);
		menu.SettingOkButtonClicked();
		Assert.True(!menu.SettingDialouge.activeSelf && menu.MainMenuButtons.activeSelf);
	}

	[Fact]
	public void EscapeOrQuitShowsAnAdAndTheExitDialog() {
		MainMenuScriptNew menu = StartMenu();
		// The key counts as down only for the next frame; Tick resets it at the end of that frame.
		Engine.Press(KeyCode.Escape);
		Engine.Tick(0.1f);
		Assert.True(menu.ExitDialog.activeSelf && !menu.MainMenuButtons.activeSelf);
		menu.NoButtonClicked();
		Assert.True(!menu.ExitDialog.activeSelf && menu.MainMenuButtons.activeSelf);
		menu.QuitButtonClicked();
		// The count is one interstitial for the Escape exit and one for Quit.
		Assert.Equal(2, Object.FindObjectOfType<GoogleMobileAdsDemoScript>().interstitialsAsked);
		Assert.False(Application.quitAsked);
		menu.YesButtonClicked();
		Assert.True(Application.quitAsked);
	}

	[Fact]
	public void MoreAppsOpensThePublisherPage() {
		StartMenu().MoreAppsButtonClicked();
		Assert.Equal("market://search?q=pub:TheMelneRa", Application.openedURL);
	}

	[Fact]
	public void SlideshowShowsOneImageInTurnEverySixSeconds() {
		MainMenuAnimationScript slides = StartMenu().GetComponent<MainMenuAnimationScript>();
		GameObject[] images = { slides.img1, slides.img2, slides.img3, slides.img4 };
		for (int shown = 0; shown < 6; shown++) {
			// Each pass adds 6.01 s, so every six-second switch falls in the short frame. After
			// 5.9 s, image shown % 4 is the only active one, wrapping from img4 back to img1.
			Engine.Tick(5.9f);
			Assert.Equal(new[] { images[shown % 4] }, images.Where(i => i.activeSelf));
			Engine.Tick(0.11f);
		}
	}

	[Fact]
	public void LevelSelectionLocksTheLevelsNotYetOpen() {
		PlayerPrefs.SetInt("SelectedMode", 2);
		PlayerPrefs.SetInt("totalLevels2", 3);
		Scenes.LevelSelection();
		Engine.Tick(0.1f);
		Transform locks = GameObject.Find("Locks").transform;
		// With three levels open, Lock4 to Lock10 (children 3 to 9) are expected active, and
		// CurrentLevel2 is set to 3.
		Assert.Equal(new[] { 3, 4, 5, 6, 7, 8, 9 }, Enumerable.Range(0, 10).Where(i => locks.GetChild(i).gameObject.activeSelf));
		Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel2"));
	}

	[Fact]
	public void ChoosingALevelLoadsBusSelectionAndBackLoadsModeSelection() {
		PlayerPrefs.SetInt("SelectedMode", 2);
		LevelSelectionScript selection = Scenes.LevelSelection();
		Behaviour loading = GameObject.Find("Loading").GetComponent<UnityEngine.UI.Image>();
		selection.LevelButtonClicked(4);
		// Button index 4 is expected to store level 5.
		Assert.True(loading.enabled && PlayerPrefs.GetInt("CurrentLevel2") == 5);
		Assert.Equal("BusSelection", Application.loadedLevelName);
		// The load emptied the scene, so a new selection scene is built for the Back click.
		Scenes.LevelSelection().BackButtonClicked();
		Assert.Equal("ModeSelection", Application.loadedLevelName);
	}

	[Fact]
	public void ScrollSelectionLoadsEnvironmentSelectionAndBackLoadsTheMenu() {
		Scenes.LevelSelection();
		Object.FindObjectOfType<LevelSelectionScriptScroll>().LevelButtonClicked(1);
		// The scroll version stores CurrentLevel without a mode suffix: button 1 gives 2.
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal("Environment Selection", Application.loadedLevelName);
		Scenes.LevelSelection();
		Object.FindObjectOfType<LevelSelectionScriptScroll>().BackButtonClicked();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
