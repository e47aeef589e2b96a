/*
 * Drives two scenes through a shared test engine. Each test class resets the engine, builds its
 * scene and advances simulated time in its constructor, so each xUnit test starts from a fresh
 * scene. The exit-car tests click through the level's ending and check positions, active flags and
 * when the level completes. The effects tests sample a displayed state after each fixed tick and
 * compare the sequence with an expected space-separated string.
 */
using System.Collections.Generic;
using EVP;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// the exit-car scene
public class StuntTests {
	readonly ExitCarScript exit;

	public StuntTests() {
		Engine.Reset();
		exit = Scenes.ExitCar();
		Engine.Tick(0.1f);
		// Clicks OK on the objective dialog found after the first tick, before any test body runs.
		Object.FindObjectOfType<ObjectiveDialogScript>().OkButtonClicked();
	}

	[Theory]
	[InlineData(null, "PlayerPos1")]
	[InlineData(3, "PlayerPos3")]
	public void ExitCarPutsTheDriverOutAtTheSelectedBus(int? bus, string position) {
		// A null bus skips writing SelectedBus, and that case expects PlayerPos1.
		if (bus != null) PlayerPrefs.SetInt("SelectedBus", bus.Value);
		exit.ExitCarClicked();
		Assert.Equal(GameObject.Find(position).transform.position, exit.player.transform.position);
		Assert.True(exit.player.activeSelf && exit.joystick.activeSelf && !exit.exitCarButton.activeSelf);
		VehicleCameraController camera = Object.FindObjectOfType<VehicleCameraController>();
		Assert.True(camera.target == exit.player.transform && !camera.smoothFollowSettings.followVelocity);
		Assert.DoesNotContain(Object.FindObjectOfType<GameplayScript>().GameButtons, b => b.activeSelf);
		Rigidbody[] cars = { exit.carKinematic1, exit.carKinematic2, exit.carKinematic3, exit.carKinematic4 };
		Assert.All(cars, car => Assert.True(car.isKinematic));
		exit.CarKinematicFalse();
		Assert.All(cars, car => Assert.False(car.isKinematic));
	}

	[Fact]
	public void TheTicketDialogOpensAtTheChallanPositionAndOkLeadsToTheDanceDialog() {
		exit.ExitCarClicked();
		// Sends the trigger message directly with the player's collider, standing in for physical
		// contact.
		GameObject.Find("ChallanPosition").SendMessage("OnTriggerEnter", exit.player.GetComponent<Collider>());
		GameObject dialog = GameObject.Find("ChallanDialog");
		Assert.NotNull(dialog);
		exit.OkButtonclicked();
		Assert.False(dialog.activeSelf || exit.GPsound.enabled);
		// The dance dialog must be hidden at 0.9 s and shown by 1.1 s, which pins its delay
		// between those times.
		Engine.Tick(0.9f);
		Assert.False(exit.DanceDialog.activeSelf);
		Engine.Tick(0.2f);
		Assert.True(exit.DanceDialog.activeSelf);
	}

	[Fact]
	public void TheDanceSwapsInTheFakePolicemanAndCompletesTheLevelAfterEighteenSeconds() {
		Transform harry = exit.PlayerAnimator.transform.FindChild("Harry");
		exit.DanceDialogYesButtonClicked();
		Engine.Tick(1.1f);
		Assert.True(exit.Dancesound.enabled && harry.parent == null && harry.gameObject.activeInHierarchy);
		Assert.True(exit.FakePoliceMan.activeSelf && !exit.PlayerAnimator.activeSelf);
		Assert.Equal(exit.PlayerAnimator.transform.position, exit.FakePoliceMan.transform.position);
		Engine.Tick(1, 16);
		// Completion must arrive only during the final one-second tick.
		Assert.False(GameplayScript.isGameComplete);
		Engine.Tick(1);
		Assert.True(GameplayScript.isGameComplete);
	}

	[Fact]
	public void NoDanceCompletesTheLevelAfterTwoSeconds() {
		exit.DanceDialogNoButtonClicked();
		// Completion must fall between 1.9 and 2.1 seconds after No is clicked.
		Engine.Tick(1.9f);
		Assert.False(GameplayScript.isGameComplete);
		Engine.Tick(0.2f);
		Assert.True(GameplayScript.isGameComplete && !exit.FakePoliceMan.activeSelf);
	}
}

// the effects, sampled once a frame
public class EffectsTests {
	public EffectsTests() {
		Engine.Reset();
		Scenes.Effects();
		Engine.Tick(0.01f);
	}

	/// <summary>
	/// Ticks count times and records shown() after each tick, so entry i holds the state at
	/// (i+1)·seconds.
	/// </summary>
	static List<string> Frames(int count, float seconds, System.Func<string> shown) {
		List<string> frames = new List<string>();
		for (int i = 0; i < count; i++) {
			Engine.Tick(seconds);
			frames.Add(shown());
		}
		return frames;
	}

	[Fact]
	public void TheFlameShowsItsFourSpritesThenHidesOverAndOver() {
		UnityEngine.UI.Image flame = Object.FindObjectOfType<FlameAnimation>().Flame;
		// Substring(5) drops the first five characters of the sprite name. A disabled image
		// records "-".
		Assert.Equal("1 2 3 4 - 1 2 3 4 -".Split(), Frames(10, 0.031f, () => flame.enabled ? flame.sprite.name.Substring(5) : "-"));
	}

	[Fact]
	public void TheBlueLightBlinksTwiceThenTheRed() {
		LensFlayerHandlerScript lights = Object.FindObjectOfType<LensFlayerHandlerScript>();
		// Blue is checked before red, and "-" means neither light is enabled.
		Assert.Equal("- B - - R - R - - B -".Split(), Frames(11, 0.101f, () => lights.car1BL.enabled ? "B" : lights.car1RL.enabled ? "R" : "-"));
	}
}
