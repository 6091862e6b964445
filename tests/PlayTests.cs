/*
 * Checks a level in play using the same Play commands. Touch, release, tilt and velocity drive the
 * bike, hit fires a named object's collider, suspend and resume act on the app, and ads opens the
 * ads dialog in front of a button. Each test reaches play through ToLevel and then reads several
 * things: motors, rigidbodies, particle systems, materials, the BikeController and UI_Script
 * statics, the StarSystem singleton, the prefs file and the printed lines. FB fields set the
 * answers given for login and posting.
 */
using System.IO;
using AIS;
using Facebook;
using UnityEngine;
using Example;
using Xunit;

namespace Tests
{
	/// <summary>A level in play, its popups, sharing, the ads dialog and what is saved.</summary>
	public class PlayTests
	{
		[Fact]
		public void FingerOnRightDrivesLeftReversesNoneCoasts()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				HingeJoint rear = Play.Get<HingeJoint>("Bike0_Rear"), front = Play.Get<HingeJoint>("Bike0_Front");
				// A touch right of the middle drives the bike: the rear motor runs at -4000, the
				// front motor has force 150, the body gets -15000 torque on z and the smoke shows
				// 100 particles.
				play.Do("touch 1000", "wait 0.1");
				Assert.True(rear.useMotor && front.useMotor);
				Assert.Equal(-4000f, rear.motor.targetVelocity);
				Assert.Equal(150f, front.motor.force);
				Assert.Equal(-15000f, Play.Get<Rigidbody>("Bike0").torque.z);
				Assert.Equal(100, Play.Get<ParticleSystem>("Bike0_Smoke").maxParticles);
				float early = BikeController.speed;
				play.Do("wait 0.3");
				Assert.True(BikeController.speed > early);
				// Engine pitch is speed divided by 4, so a speed of 6 reads 1.5.
				Assert.Equal(BikeController.speed / 4f, play.scene.ui.sound.bikeAudio.pitch, 3);
				// A touch left of the middle flips each sign and cuts the smoke to 0.
				play.Do("touch 100", "wait 0.1");
				Assert.Equal(4000f, rear.motor.targetVelocity);
				Assert.Equal(15000f, Play.Get<Rigidbody>("Bike0").torque.z);
				Assert.Equal(0, Play.Get<ParticleSystem>("Bike0_Smoke").maxParticles);
				float fast = BikeController.speed;
				// Release turns off both motors and zeroes their force, and the bike slows down.
				play.Do("release", "wait 0.2");
				Assert.False(rear.useMotor || front.useMotor);
				Assert.Equal(0f, rear.motor.force);
				Assert.True(BikeController.speed < fast);
			}
		}

		[Fact]
		public void EnginePitchStaysBetweenOneAndBikeZerosCap()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				// Pitch starts at 1. After 2 s of driving, speed/4 passes 1.8, yet the pitch holds
				// at 1.8.
				Assert.Equal(1f, play.scene.ui.sound.bikeAudio.pitch);
				play.Do("touch 1000", "wait 2");
				Assert.True(BikeController.speed / 4f > 1.8f);
				Assert.Equal(1.8f, play.scene.ui.sound.bikeAudio.pitch);
			}
		}

		[Fact]
		public void TouchOnTheExactMiddleLeavesTheInputAsItWas()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				HingeJoint rear = Play.Get<HingeJoint>("Bike0_Rear");
				// A touch at 640 counts as the middle: from rest the motor stays off, and after
				// driving it keeps driving at -4000.
				play.Do("touch 640", "wait 0.1");
				Assert.False(rear.useMotor);
				play.Do("touch 1000", "wait 0.1", "touch 640", "wait 0.1");
				Assert.True(rear.useMotor);
				Assert.Equal(-4000f, rear.motor.targetVelocity);
			}
		}

		[Fact]
		public void CentreOfMassIsLoweredOnceHoweverManyLevelsStart()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				// Pause, then Levels, then level 0 again starts the level a second time.
				play.Do("tap Action_Btn_Pause", "wait 0.6", "tap Action_Btn_GP_Level", "wait 1.5", "tap Action_Btn_Choose_Level_0", "wait 5");
				Assert.Equal(4, UI_Script.Screen_No);
				// A value of -1 after the second start shows the lowering was not applied again.
				Assert.Equal(-1f, Play.Get<Rigidbody>("Bike0").centerOfMass.y);
			}
		}

		[Fact]
		public void TiltPastTwoTenthsTurnsTheBike()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				Rigidbody body = Play.Get<Rigidbody>("Bike0");
				// A tilt below 0.2 does nothing. From 0.2 on, angular z is -4.5 times the tilt, so
				// 0.2 gives -0.9 and -0.5 gives 2.25.
				play.Do("tilt 0.19", "wait 0.1");
				Assert.Equal(Vector3.zero, body.angularVelocity);
				play.Do("tilt 0.2");
				Assert.Equal(-0.9f, body.angularVelocity.z, 4);
				play.Do("tilt -0.5");
				Assert.Equal(2.25f, body.angularVelocity.z, 4);
			}
		}

		[Fact]
		public void CameraZoomFollowsSpeedWithinItsLimits()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				Camera camera = Play.Get<Camera>("GameCamera");
				// Each velocity is held for 4 s so the zoom can settle: 40 gives a size of 25, -20
				// gives 20 and 3 gives 15.
				play.Do("velocity 40", "wait 4");
				Assert.Equal(25f, camera.orthographicSize, 1);
				play.Do("velocity -20", "wait 4");
				Assert.Equal(20f, camera.orthographicSize, 1);
				play.Do("velocity 3", "wait 4");
				Assert.Equal(15f, camera.orthographicSize, 1);
			}
		}

		[Fact]
		public void EachStarColourIsCountedShownSoundedAndBurstsInTurn()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				// Each hit star counts once, updates Stars_Run and plays the coin sound. The
				// number of split pieces minus one counts the sounds, here 4.
				string said = play.Do("hit Star0", "hit Star1", "hit Star2", "hit Star3");
				Assert.Equal(4, BikeController.starcount);
				Assert.Equal("4", Play.Get<TextMesh>("Stars_Run").text);
				Assert.Equal(4, said.Split("[sound] coin").Length - 1);
				// The bursts follow the stars in turn: yellow, purple, red, then white, with the
				// fourth star using Burst_White_Star0.
				string[] bursts = { "Burst_Yellow_Star0", "Burst_Purple_Star1", "Burst_Red_Star2", "Burst_White_Star0" };
				for (int i = 0; i < 4; i++)
				{
					Assert.False(Scene.Find("Star" + i).activeSelf);
					Assert.True(Play.Get<ParticleSystem>(bursts[i]).isPlaying, bursts[i]);
					// Each burst sits where its star was, and the star itself is hidden.
					Assert.Equal(Scene.Find("Star" + i).transform.position, Scene.Find(bursts[i]).transform.position);
				}
			}
		}

		[Fact]
		public void FinishFlagBanksUnlocksRatesAndStopsTheBike()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				// This collects three of level 0's five stars: the total becomes 3, l1 is unlocked
				// to 1 and saved, and the best becomes 2 because 60 percent earns 2.
				string said = play.Do("hit Star0", "hit Star1", "hit Star2", "hit Flag");
				Assert.Contains("[sound] level_complete", said);
				Assert.Equal(8, UI_Script.Screen_No);
				Assert.Equal(3, UI_Script.totalstars);
				Assert.Equal("3", Play.Get<TextMesh>("Stars_Main").text);
				Assert.Equal(1, UI_Script.l1);
				Assert.Contains("l1\t1", File.ReadAllText(play.prefs));
				Assert.Contains("\"higest_star\":2", File.ReadAllText(play.prefs));
				Assert.Equal(2, StarSystem.Instance.Theme[0].level[0].higest_star);
				// By 0.6 s the bike is kinematic. The popup then lights the ratings one at a time,
				// the second by 2.7 s, while the third stays off and its particles idle.
				play.Do("wait 0.6");
				Assert.True(Play.Get<Rigidbody>("Bike0").isKinematic);
				play.Do("wait 0.6");
				Assert.Equal("rating_on", Play.Get<Renderer>("LC_Star0").material.name);
				Assert.Equal("rating_off", Play.Get<Renderer>("LC_Star1").material.name);
				play.Do("wait 1.5");
				Assert.Equal("rating_on", Play.Get<Renderer>("LC_Star1").material.name);
				Assert.Equal("rating_off", Play.Get<Renderer>("LC_Star2").material.name);
				Assert.True(play.scene.ui.ps_stars[1].isPlaying && !play.scene.ui.ps_stars[2].isPlaying);
			}
		}

		[Fact]
		public void RatingThresholdsAndTheBestRatingKept()
		{
			using (Play play = new Play())
			{
				StarSystem stars = StarSystem.Instance;
				// Level 1 holds 10 stars: 20, 30, 60 and 80 percent.
				Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { stars.Calculate_Stars(0, 1, 2), stars.Calculate_Stars(0, 1, 3),
					stars.Calculate_Stars(0, 1, 6), stars.Calculate_Stars(0, 1, 8) });
				// Calculate_Stars also stores the best, so 8 of 10 saved a best of 3.
				Assert.Equal(3, stars.Theme[0].level[1].higest_star);
				// Five of ten is 50 percent, between 30 and 60, so it returns 1, yet the stored
				// best stays 3.
				Assert.Equal(1, stars.Calculate_Stars(0, 1, 5));
				Assert.Equal(3, stars.Theme[0].level[1].higest_star);
			}
		}

		[Fact]
		public void FlagCannotFireTwiceNorAfterACrash()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				// Two split pieces mean one level_complete: the second flag is ignored and nothing
				// is banked twice.
				string said = play.Do("hit Star0", "hit Flag", "hit Flag");
				Assert.Equal(2, said.Split("level_complete").Length);
				Assert.Equal(1, UI_Script.totalstars);
				Assert.Equal(1, UI_Script.l1);
				// After a replay the crash comes first, so the flag stays silent and the failed
				// screen 7 holds.
				play.Do("wait 1", "tap Action_Btn_LC_Reply", "wait 1", "hit _collider");
				Assert.DoesNotContain("level_complete", play.Do("hit Flag"));
				Assert.Equal(7, UI_Script.Screen_No);
			}
		}

		[Fact]
		public void UnlockStopsAtLevelNineWhoseNextLevelIsDisabled()
		{
			// Saved l1 of 9 puts the player on theme 0's last level.
			using (Play play = Play.Saved("i\tLevleunlockdata\t0", "i\tl1\t9", "i\tl2\t0", "i\tl3\t0", "i\tl4\t0"))
			{
				play.ToLevel(9);
				// Level 9's next-level button takes no taps and is dimmed to 0.4.
				Assert.False(play.scene.ui.obj_Btn_LC_NextLevel.collider.enabled);
				Assert.Equal(0.4f, play.scene.ui.obj_Btn_LC_NextLevel.transform.GetChild(0).renderer.material.color.a);
				// Finishing and then tapping Next leaves l1 and Selected_Level at 9 with the
				// complete screen still up.
				play.Do("hit Flag", "wait 1", "tap Action_Btn_LC_NextLevel", "wait 2");
				Assert.Equal(9, UI_Script.l1);
				Assert.Equal(9, UI_Script.Selected_Level);
				Assert.Equal(8, UI_Script.Screen_No);
			}
		}

		[Fact]
		public void CrashBlastsFailsDropsTyresAndShowsFailedPopupLater()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				// The crash plays level_failed, fires the blast at the bike, shows both tyres at
				// the wheels and blocks input. The star hit before the crash is still counted.
				string said = play.Do("hit Star0", "hit _collider");
				Assert.Contains("[sound] level_failed", said);
				Assert.True(Play.Get<ParticleSystem>("Blast").isPlaying);
				Assert.Equal(Scene.Find("Bike0").transform.position, Scene.Find("Blast").transform.position);
				Assert.True(Scene.Find("Tyre_Front").activeSelf && Scene.Find("Tyre_Rear").activeSelf);
				Assert.Equal(Scene.Find("Bike0_Rear").transform.position, Scene.Find("Tyre_Rear").transform.position);
				Assert.Equal(7, UI_Script.Screen_No);
				Assert.Equal(1, UI_Script.totalstars);
				Assert.False(InputX.enabled);
				// The failed popup is still hidden at 1.4 s and is full size by 2.1 s, when input
				// returns.
				play.Do("wait 1.4");
				Assert.False(play.scene.ui.Level_Failed_popup.gameObject.activeSelf);
				play.Do("wait 0.7");
				Assert.Equal(Vector3.one, play.scene.ui.Level_Failed_popup.localScale);
				Assert.True(InputX.enabled);
			}
		}

		[Fact]
		public void EasyModeDoesNotCrash()
		{
			using (Play play = new Play())
			{
				play.Do("tap Action_Btn_PlayEasy", "tap Action_Btn_Choose_Bike_0", "wait 1", "tap Action_Btn_Choose_Theme_0", "wait 1.5",
					"tap Action_Btn_Choose_Level_0", "wait 5");
				// In easy mode the crash collider does nothing: no sound, still screen 4, and the
				// body is not kinematic.
				Assert.DoesNotContain("level_failed", play.Do("hit _collider"));
				Assert.Equal(4, UI_Script.Screen_No);
				Assert.False(Play.Get<Rigidbody>("Bike0").isKinematic);
			}
		}

		[Fact]
		public void PauseFreezesResumeRestoresAndThePopupButtonsWork()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				Rigidbody body = Play.Get<Rigidbody>("Bike0");
				// A velocity of 12 is held at pause, and resume puts back 12 even though it was
				// zeroed while paused.
				play.Do("velocity 12", "tap Action_Btn_Pause", "wait 0.6");
				Assert.Equal(5, UI_Script.Screen_No);
				// Pause freezes both bodies, shows popup_collider and stops the engine sound.
				Assert.True(body.isKinematic && Play.Get<Rigidbody>("Bike0_Front").isKinematic);
				Assert.True(play.scene.ui.popup_collider.activeSelf);
				Assert.False(play.scene.ui.sound.bikeAudio.isPlaying);
				play.Do("velocity 0", "tap Action_Btn_GP_Resume", "wait 0.6");
				Assert.Equal(4, UI_Script.Screen_No);
				Assert.False(body.isKinematic);
				Assert.Equal(12f, body.velocity.x);
				// After suspend, the pause popup's Help opens screen 6, and Close returns to 5 and
				// hides the help.
				play.Do("suspend", "wait 0.6", "tap Action_Btn_GP_Help", "wait 0.6");
				Assert.Equal(6, UI_Script.Screen_No);
				play.Do("tap Action_Btn_Help_Close", "wait 0.6");
				Assert.Equal(5, UI_Script.Screen_No);
				Assert.False(play.scene.ui.Helpscreen.gameObject.activeSelf);
				// Replay from the pause popup brings the star back and resets the count to 0.
				// Levels then goes to screen 3 and hides the bike.
				play.Do("resume", "tap Action_Btn_GP_Resume", "wait 0.6", "hit Star0", "tap Action_Btn_Pause", "wait 0.6", "tap Action_Btn_GP_Replay", "wait 0.6");
				Assert.Equal(4, UI_Script.Screen_No);
				Assert.True(Scene.Find("Star0").activeSelf);
				Assert.Equal(0, BikeController.starcount);
				play.Do("tap Action_Btn_Pause", "wait 0.6", "tap Action_Btn_GP_Level", "wait 1");
				Assert.Equal(3, UI_Script.Screen_No);
				Assert.False(Scene.Find("Bike0").activeSelf);
			}
		}

		[Fact]
		public void LevelCompletePopupNextReplayAndLevels()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				// Next after level 0 loads level 1 within 6 s and removes Theme0_Level0 from the
				// scene.
				play.Do("hit Flag", "wait 1", "tap Action_Btn_LC_NextLevel", "wait 6");
				Assert.Equal(1, UI_Script.Selected_Level);
				Assert.Equal(4, UI_Script.Screen_No);
				Assert.True(Scene.Find("Theme0_Level1").activeSelf);
				Assert.Null(Scene.Find("Theme0_Level0"));
				// Reply from the complete popup restarts the same level with its star back, and
				// Levels goes to 3.
				play.Do("hit Star0", "hit Flag", "wait 1", "tap Action_Btn_LC_Reply", "wait 1");
				Assert.Equal(4, UI_Script.Screen_No);
				Assert.True(Scene.Find("Star0").activeSelf);
				play.Do("hit Flag", "wait 1", "tap Action_Btn_LC_Level", "wait 1");
				Assert.Equal(3, UI_Script.Screen_No);
			}
		}

		[Fact]
		public void LevelFailedPopupReplayAndLevels()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				// The failed popup answers 2.1 s after a crash. Reply hides the tyres and brings
				// back the lerp bike and the star.
				play.Do("hit Star0", "hit _collider", "wait 2.1", "tap Action_Btn_LF_Reply", "wait 1");
				Assert.Equal(4, UI_Script.Screen_No);
				Assert.False(Scene.Find("Tyre_Front").activeSelf);
				Assert.True(Scene.Find("LerpBike0").activeSelf && Scene.Find("Star0").activeSelf);
				// Levels from the failed popup goes to screen 3 and hides the rear tyre as well.
				play.Do("hit _collider", "wait 2.1", "tap Action_Btn_LF_Level", "wait 1");
				Assert.Equal(3, UI_Script.Screen_No);
				Assert.False(Scene.Find("Tyre_Rear").activeSelf);
			}
		}

		[Fact]
		public void ShareSignsInPostsTheStarsAndLogsOut()
		{
			using (Play play = new Play())
			{
				// One tap logs in, posts the collected stars (0 here), then shows Done and the
				// logout button.
				string said = play.Do("tap Action_Btn_Facebook");
				Assert.Contains("[facebook] feed My Collected Stars: 0", said);
				Assert.Contains("[hud] Done", said);
				Assert.True(Scene.Find("Action_Btn_Logout").activeSelf);
				Assert.Contains("[hud] Logged out", play.Do("tap Action_Btn_Logout"));
				Assert.False(FB.IsLoggedIn || Scene.Find("Action_Btn_Logout").activeSelf);
				play.ToLevel(0);
				// The popup's share button posts the new total of 1 and has its own logout button.
				said = play.Do("hit Star0", "hit Flag", "wait 1", "tap Action_Btn_LC_Facebook");
				Assert.Contains("[facebook] feed My Collected Stars: 1", said);
				Assert.True(Scene.Find("Action_Btn_Lc_Logout").activeSelf);
				play.Do("tap Action_Btn_Lc_Logout");
				Assert.False(FB.IsLoggedIn || Scene.Find("Action_Btn_Lc_Logout").activeSelf);
			}
		}

		[Fact]
		public void ShareAnswersCancelledOtherAndRefusedLogin()
		{
			using (Play play = new Play())
			{
				// FeedAnswer sets the reply to the post: Cancelled shows Cancelled, and another
				// error shows Failed.
				FB.FeedAnswer = "{\"error\":\"Cancelled\"}";
				Assert.Contains("[hud] Cancelled", play.Do("tap Action_Btn_Facebook"));
				FB.FeedAnswer = "{\"error\":\"timeout\"}";
				Assert.Contains("[hud] Failed", play.Do("tap Action_Btn_Facebook"));
				play.Do("tap Action_Btn_Logout");
				// With login refused, nothing is posted and the logout button stays hidden.
				FB.RefuseLogin = true;
				string said = play.Do("tap Action_Btn_Facebook");
				Assert.Contains("[hud] Failed", said);
				Assert.DoesNotContain("[facebook] feed", said);
				Assert.False(Scene.Find("Action_Btn_Logout").activeSelf);
			}
		}

		[Fact]
		public void AdsDialogOkDoesItsActionAndCancelOnlyCloses()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				// The ads command puts AdsDialog in front of Reply, and OK hides the rect ads and
				// runs the replay.
				play.Do("hit Star0", "hit Flag", "wait 1", "ads Action_Btn_LC_Reply");
				Assert.True(Scene.Find("AdsDialog").activeInHierarchy);
				Assert.Contains("[ads] hide rect ads True", play.Do("tap OnOKClicked"));
				Assert.Equal(4, UI_Script.Screen_No);
				Assert.Equal(0, BikeController.starcount);
				Assert.True(Scene.Find("Star0").activeSelf);
				Assert.False(AISAdsScreen.Instance.gameObject.activeSelf || AISAdsScreen.Instance.dialog.activeSelf);
				play.Do("wait 0.6", "tap Action_Btn_Pause", "wait 0.6", "ads Action_Btn_GP_Replay");
				// Cancel only hides the ads and the dialog, so the pause popup and input stay.
				Assert.Contains("[ads] hide rect ads", play.Do("tap OnCancelClicked"));
				Assert.False(AISAdsScreen.Instance.gameObject.activeSelf);
				Assert.Equal(5, UI_Script.Screen_No);
				Assert.True(InputX.enabled);
				// With no button given, OK only closes the dialog.
				play.Do("ads", "tap OnOKClicked");
				Assert.Equal(5, UI_Script.Screen_No);
				Assert.False(AISAdsScreen.Instance.gameObject.activeSelf);
			}
		}

		[Fact]
		public void StarRatingsComeBackAtTheNextStart()
		{
			Play play = new Play();
			play.ToLevel(0);
			play.Do("hit Star0", "hit Star1", "hit Star2", "hit Flag");
			// Restart saves prefs, and the best of 2 and level 0's total of 5 come back from
			// LevelStars.
			play = play.Restart();
			Assert.Equal(2, StarSystem.Instance.Theme[0].level[0].higest_star);
			Assert.Equal(5, StarSystem.Instance.Theme[0].level[0].totalstar);
			play.Dispose();
		}
	}
}
