/*
 * These tests drive the example's Program with command strings and check the printed text or the
 * static engine state. Because that state lives in statics, parallel runs are turned off, and each
 * test first calls Boot, or Load, to reset it. Play reaches the training scene through the menu,
 * so later commands act on its objects. Each check follows a tap, a key or a wait with a worked
 * number of frames.
 */
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TankGameTests {
	// Taps Start on the menu; the next frame is the first in play.
	static string Play () {
		Program.Boot();
		// On the default 1920×1080 screen this point hits Start, which only sets a pending load.
		// The wait's own LoadNext then builds training before its single frame runs.
		Program.Command("tap 960 880");
		return Program.Command("wait 0.02");
	}

	[Fact]
	public void StartCoversTheScreenThenLoadsTraining () {
		Program.Boot();
		string shown = Program.Command("tap 960 880");
		// Right after the tap the Start scene is still shown, with the load pending.
		Assert.Contains("loading DeserSceneTraining\nfont size 54", shown);
		Assert.Contains("backgroundBlack Rect { x = 0, y = 0, width = 1920, height = 1080 }", shown);
		Assert.Contains("backgroundText", shown);
		Assert.StartsWith("scene DeserSceneTraining", Program.Command("wait 0.02"));
	}

	[Theory]
	[InlineData("tap 400 880", "market://details?id=com.misavel.tank.simulator.pro")]
	[InlineData("tap 1500 880", "market://search?q=pub:Misavel Games")]
	[InlineData("tap 960 500", "")]
	public void ButtonsOpenTheirPages (string tap, string url) {
		Program.Boot();
		string shown = Program.Command(tap);
		Assert.Contains("opened: " + url + "\n", shown);
		// The empty case expects nothing after "opened:", which is also how a null url prints.
		Assert.DoesNotContain("loading", shown);
	}

	[Fact]
	public void BackQuits () {
		Program.Boot();
		Program.Command("key Escape");
		Assert.True(Application.quit);
	}

	[Fact]
	public void InterstitialShownOncePerReloadCycle () {
		AdmobAd ad = AdmobAd.Instance();
		// The ad instance is static and outlives every test, so it is cleared to show that Boot
		// loads it again.
		ad.loaded = false;
		Program.Boot();
		Assert.True(ad.loaded);
		Play();
		int shown = ad.shown;
		// At 0.02 s per frame, 226.5 s is 11325 frames and must give exactly one show. Then 2 s
		// (100 frames) must reload the ad, and 225 s (11250 frames) must give the second show.
		Program.Command("wait 226.5");
		Assert.Equal(shown + 1, ad.shown);
		Program.Command("wait 2");
		Assert.True(ad.loaded);
		Program.Command("wait 225");
		Assert.Equal(shown + 2, ad.shown);
	}

	[Theory]
	[InlineData("hp 40", "Health: 40 | Collected: 0 / 10", false)]
	[InlineData("hp 0", "GAME OVER | Collected: 0 / 10", true)]
	[InlineData("collect 10", "Health: 100 | YOU WIN", true)]
	public void HudShowsHealthAndCollected (string command, string hud, bool ends) {
		Play();
		string shown = Program.Command(command);
		Assert.Contains(hud, shown);
		// An ending both leaves a load of Start pending and deactivates the HUD object.
		Assert.Equal(ends, shown.Contains("loading Start"));
		Assert.Equal(ends, !Program.hud.gameObject.activeSelf);
	}

	[Fact]
	public void TankDriveFollowsTiltSpeedAndCenter () {
		Play();
		Assert.Equal(10, Physics.ignored.Count);
		Assert.Contains("MotorForce 2500", Program.Command("speed 500"));
		Program.tank.transform.localPosition = new Vector3(3, 1, 2);
		Program.Command("tilt 30");
		// The expected value is 500 × 15 / 45 ≈ 166.667, checked to 3 decimals.
		Assert.Equal(500 * (45 - 30) / 45f, Program.tank.Velocity, 3);
		Assert.Contains("centre of mass (0.30, -0.50, 0.20)", Program.Command("center 0.3 -0.5 0.2"));
	}

	[Theory]
	[InlineData(60, 1, 0)]
	[InlineData(-10, 1, 200)]
	[InlineData(-30, -1, 200 * (45 - 30) / 45f)]
	public void TiltScalesVelocityWhenClimbing (float tilt, float drive, float velocity) {
		Play();
		Program.Command("drive " + drive);
		Program.Command("tilt " + tilt);
		Assert.Equal(velocity, Program.tank.Velocity, 3);
	}

	[Theory]
	[InlineData("speed 5000", 1000)]
	[InlineData("speed 100", 200)]
	public void VelocityIsClamped (string command, float velocity) {
		Play();
		Program.Command(command);
		Assert.Equal(velocity, Program.tank._Velocity);
	}

	[Fact]
	public void CenterAtZeroStillSetsCentreOfMass () {
		Program.Boot();
		// Load runs Awake, OnEnable and Start but no frame, so the value set next must be written
		// back to zero by the one frame that follows.
		Engine.Load("DeserSceneTraining");
		// The engine's own centre of mass, from the colliders, before the script sets it.
		Program.tank.Body.centerOfMass = Vector3.up;
		Assert.Contains("centre of mass (0.00, 0.00, 0.00)", Program.Command("wait 0.02"));
	}

	[Fact]
	public void WheelListedTwiceIsNotPairedWithItself () {
		Program.Boot();
		Engine.Load("DeserSceneTraining");
		Program.tank.WheelsCollider.Add(Program.tank.WheelsCollider[0]);
		Program.Command("wait 0.02");
		Assert.DoesNotContain(Physics.ignored, pair => pair.Item1 == pair.Item2);
	}

	[Fact]
	public void TurretAndGunFollowInput () {
		Play();
		Assert.Contains("turret target 1, gun target -1 within -5..10", Program.Command("turret 1 -1"));
		Program.turret.setGunPosition(3);
		Assert.Equal(3, Program.turret.GunRigidbody.hingeJoint.spring.targetPosition);
	}

	[Fact]
	public void TurretRestartsPastAFullTurnAndGunStaysInLimits () {
		Play();
		Program.Command("turret 1 1");
		// 7.28 s is 364 frames of full input in one direction.
		Assert.Contains("turret target 4, gun target 10 ", Program.Command("wait 7.28"));
		Program.Command("turret -1 -1");
		Assert.Contains("turret target 0, gun target -5 ", Program.Command("wait 7.28"));
	}
}
