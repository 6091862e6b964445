/*
 * Drives the game from launch through its menus. Each fact opens a Play, which resets static
 * state, feeds it text commands such as tap, wait, back and hit, and then checks UI_Script
 * statics, scene objects, PlayerPrefs and what the game printed. Across these tests
 * UI_Script.Screen_No reads 0 on the main screen, 1 for bike choice, 2 for theme choice, 3 for
 * level choice, 4 in play, 5 paused, 6 help, 7 failed and 8 complete.
 */
using AIS;
using UnityEngine;
using Example;
using Xunit;

namespace Tests
{
	/// <summary>The menus and the back key, from the start.</summary>
	public class MenuTests
	{
		/// <summary>
		/// These are the four star counters, and at start each of them shows the saved Coins value.
		/// </summary>
		static readonly string[] starLabels = { "Stars_Main", "Stars_Bike", "Stars_Theme", "Stars_Level" };

		[Fact]
		public void StartUpBringsBackSavedProgressAndRunsTheTitle()
		{
			// Each prefs line is a type, a key and a value split by tabs: Coins 7, fbstar 9, l1 to
			// l4 at 3, 1, 0 and 2, and Sound_status 0 so the game starts muted.
			using (Play play = Play.Saved("i\tLevleunlockdata\t0", "i\tl1\t3", "i\tl2\t1", "i\tl3\t0", "i\tl4\t2", "i\tCoins\t7", "i\tfbstar\t9", "i\tSound_status\t0"))
			{
				foreach (string label in starLabels)
					Assert.Equal("7", Play.Get<TextMesh>(label).text);
				// fbstar lands in total_facebook_star, and each saved l value lands in the static
				// of the same name.
				Assert.Equal(new[] { 9, 3, 1, 0, 2 }, new[] { UI_Script.total_facebook_star, UI_Script.l1, UI_Script.l2, UI_Script.l3, UI_Script.l4 });
				Assert.Equal(0f, AudioListener.volume);
				Assert.Equal("sound_off", Play.Get<Renderer>("Action_Btn_Sound").material.mainTexture.name);
				// Lock overlays 1 to 3 are expected to be up for both bikes and themes.
				for (int i = 1; i <= 3; i++)
				{
					Assert.True(Scene.Find("Btn_Choose_Bike_Lock" + i).activeSelf);
					Assert.True(Scene.Find("Btn_Choose_Theme_Lock" + i).activeSelf);
				}
				Assert.True(play.scene.ui.sound.mainbg.isPlaying);
				Assert.Contains("[sound] play title", play.Printed);
				Assert.Contains("[analytics] Main Screen", play.Printed);
				Assert.False(Scene.Find("Action_Btn_Logout").activeSelf);
				// The title bike should sit at x 12, to two decimals, after 11 seconds, and be
				// past -9 about a second later.
				play.Do("wait 11");
				Assert.Equal(12f, Scene.Find("TitleBike").transform.localPosition.x, 2);
				play.Do("wait 1.1");
				Assert.True(Scene.Find("TitleBike").transform.localPosition.x < -9f);
			}
		}

		/// <summary>
		/// A start with no prefs file writes each progress key as 0 but leaves Sound_status unset,
		/// and the game still treats that as sound on.
		/// </summary>
		[Fact]
		public void FirstRunWritesTheDefaults()
		{
			using (Play play = new Play())
			{
				foreach (string key in new[] { "Levleunlockdata", "l1", "l2", "l3", "l4", "Coins", "fbstar" })
				{
					Assert.True(PlayerPrefs.HasKey(key), key);
					Assert.Equal(0, PlayerPrefs.GetInt(key));
				}
				Assert.False(PlayerPrefs.HasKey("Sound_status"));
				Assert.Equal(1f, AudioListener.volume);
				Assert.Equal("sound_on", Play.Get<Renderer>("Action_Btn_Sound").material.mainTexture.name);
			}
		}

		[Fact]
		public void PlayAndPlayEasyOpenBikeSelection()
		{
			using (Play play = new Play())
			{
				// Play leaves easyMode false and PlayEasy sets it true; both lead to screen 1.
				play.Do("tap Action_Btn_Play");
				Assert.Equal(1, UI_Script.Screen_No);
				Assert.False(UI_Script.easyMode);
				// Camera x follows the screen: 0 on main, 20 on bike choice and 40 on theme
				// choice.
				Assert.Equal(20f, play.scene.ui.cam_trans.position.x);
				play.Do("tap Action_Btn_Bike_Back", "tap Action_Btn_PlayEasy");
				Assert.Equal(1, UI_Script.Screen_No);
				Assert.True(UI_Script.easyMode);
			}
		}

		[Fact]
		public void SoundSwitchesFromMainScreenAndPausePopupAndIsRestored()
		{
			// There is no using here because Restart disposes this Play and returns another, so
			// the last one is disposed by hand.
			Play play = new Play();
			play.Do("tap Action_Btn_Sound");
			Assert.Equal(0f, AudioListener.volume);
			Assert.Equal(0, PlayerPrefs.GetInt("Sound_status"));
			// Restart saves prefs first, so the 0 that the tap wrote is read back and the game
			// stays muted.
			play = play.Restart();
			Assert.Equal(0f, AudioListener.volume);
			Assert.Equal("sound_off", play.scene.ui.mat_soundbtn.mainTexture.name);
			play.ToLevel(0);
			// The 0.6 s wait lets the pause popup open before its sound button is tapped, and that
			// tap turns sound back on.
			string said = play.Do("tap Action_Btn_Pause", "wait 0.6", "tap Action_Btn_GP_Soundonoff");
			Assert.Contains("[sound] button_other", said);
			Assert.Equal(1f, AudioListener.volume);
			Assert.Equal("sound_on", play.scene.ui.mat_soundbtn.mainTexture.name);
			play = play.Restart();
			Assert.Equal(1f, AudioListener.volume);
			play.Dispose();
		}

		[Fact]
		public void TitleMoreAndLocalizationSound()
		{
			using (Play play = new Play())
			{
				// After 2.1 s, tapping the title plays the title sound again, while More and
				// Localization only give the button click.
				Assert.Contains("[sound] play title", play.Do("wait 2.1", "tap Action_Btn_Title"));
				Assert.Contains("[sound] button_other", play.Do("tap Action_Btn_More"));
				Assert.Contains("[sound] button_other", play.Do("tap Action_Btn_Localization"));
			}
		}

		[Fact]
		public void CarouselSlidesWithWheelsSpinningAndInputBlocked()
		{
			using (Play play = new Play())
			{
				UI_Script ui = play.scene.ui;
				// Next starts a slide that lasts 1.6 s: input is off and the wheels spin at -2.3,
				// and a second tap during the slide prints nothing.
				play.Do("tap Action_Btn_Play", "tap Action_Btn_Bike_Next");
				Assert.False(InputX.enabled);
				Assert.Equal(-2.3f, ui.rotatewheels[0].Rotation_Speed);
				Assert.Equal("", play.Do("tap Action_Btn_Bike_Next"));
				play.Do("wait 1.6");
				Assert.Equal(ui.Middlepos.localPosition, ui.View[1].localPosition);
				Assert.Equal(ui.RightPos.localPosition, ui.View[0].localPosition);
				Assert.True(InputX.enabled);
				Assert.Equal(0f, ui.rotatewheels[0].Rotation_Speed);
				// Previous spins the wheels the other way, at +2.3, and brings view 0 back to the
				// middle.
				play.Do("tap Action_Btn_Bike_Previous");
				Assert.Equal(2.3f, ui.rotatewheels[0].Rotation_Speed);
				play.Do("wait 1.6");
				Assert.Equal(ui.Middlepos.localPosition, ui.View[0].localPosition);
			}
		}

		[Fact]
		public void ChooseBikeZeroOnlyAndBackToMain()
		{
			using (Play play = new Play())
			{
				play.Do("tap Action_Btn_Play", "tap Action_Btn_Bike_Next", "wait 1.6");
				// On a fresh start, tapping bike 1 prints nothing, while bike 0 moves on.
				Assert.Equal("", play.Do("tap Action_Btn_Choose_Bike_1"));
				play.Do("tap Action_Btn_Bike_Previous", "wait 1.6", "tap Action_Btn_Bike_Back");
				Assert.Equal(0, UI_Script.Screen_No);
				Assert.Equal(0f, play.scene.ui.cam_trans.position.x);
				// Choosing bike 0 goes to screen 2, with the camera near x 40 after one second.
				play.Do("tap Action_Btn_Play", "tap Action_Btn_Choose_Bike_0", "wait 1");
				Assert.Equal(2, UI_Script.Screen_No);
				Assert.Equal(40f, play.scene.ui.cam_trans.position.x, 1);
			}
		}

		[Fact]
		public void ChooseThemeFillsTheLevelButtonsAndBackBunchesThem()
		{
			// Saved l1 of 1 and Ratings(2) give theme 0's level 0 a best of 2.
			using (Play play = Play.Saved("i\tLevleunlockdata\t0", "i\tl1\t1", Play.Ratings(2)))
			{
				play.Do("tap Action_Btn_Play", "tap Action_Btn_Choose_Bike_0", "wait 1");
				// Theme 1 prints nothing, and theme 0 opens screen 3 with input off for about a
				// second.
				Assert.Equal("", play.Do("tap Action_Btn_Choose_Theme_1"));
				play.Do("tap Action_Btn_Choose_Theme_0");
				Assert.Equal(3, UI_Script.Screen_No);
				Assert.False(InputX.enabled);
				play.Do("wait 1.2");
				Assert.True(InputX.enabled);
				Transform[] buttons = play.scene.ui.level_buttons;
				Assert.Equal(new Vector3(6f, -2.6158f, -1f), buttons[9].localPosition);
				// With l1 at 1, buttons 0 and 1 take taps, while button 2 is dimmed to alpha 0.4
				// and does not.
				Assert.Equal(new[] { true, true, false }, new[] { buttons[0].collider.enabled, buttons[1].collider.enabled, buttons[2].collider.enabled });
				Assert.Equal(0.4f, buttons[2].GetChild(0).renderer.material.color.a);
				// A best of 2 shows as the second star child on and the third off.
				Assert.Equal("star_on", buttons[0].GetChild(1).GetChild(1).renderer.material.name);
				Assert.Equal("star_off", buttons[0].GetChild(1).GetChild(2).renderer.material.name);
				// Back returns to screen 2 and pulls the buttons together, with button 1 at (-3,
				// 0, -0.5).
				play.Do("tap Action_Btn_Level_Back", "wait 0.6");
				Assert.Equal(2, UI_Script.Screen_No);
				Assert.Equal(new Vector3(-3f, 0f, -0.5f), buttons[1].localPosition);
			}
		}

		[Fact]
		public void ChooseLevelLoadsThenPlays()
		{
			using (Play play = new Play())
			{
				play.Do("tap Action_Btn_Play", "tap Action_Btn_Choose_Bike_0", "wait 1", "tap Action_Btn_Choose_Theme_0", "wait 1.5");
				// Level 1 prints nothing on a fresh start, so only level 0 loads.
				Assert.Equal("", play.Do("tap Action_Btn_Choose_Level_1"));
				// After 1 s the loading screen is up at about half alpha. Two seconds later the
				// indicator shows a percentage, and two more seconds later it reads 100%, the
				// screen is gone and play is on screen 4.
				play.Do("tap Action_Btn_Choose_Level_0", "wait 1");
				Assert.True(play.scene.ui.obj_LoadingScreen.activeSelf);
				Assert.Equal(0.5f, play.scene.ui.mat_loading_bg.color.a, 1);
				play.Do("wait 2");
				Assert.EndsWith("%", play.scene.ui.txt_load_indicator.text);
				string said = play.Do("wait 2");
				Assert.Equal("100%", play.scene.ui.txt_load_indicator.text);
				Assert.False(play.scene.ui.obj_LoadingScreen.activeSelf);
				Assert.Contains("[sound] play theme_0", said);
				Assert.Contains("[sound] play bike_0", said);
				Assert.Equal(4, UI_Script.Screen_No);
				Assert.True(UI_Script.isplayed);
				// The bike, its lerp copy, the backdrop, the camera and theme 0's level object
				// must all be live.
				foreach (string shown in new[] { "Bike0", "LerpBike0", "Backdrop0", "GameCamera", "Theme0_Level0" })
					Assert.True(Scene.Find(shown).activeInHierarchy, shown);
				Assert.True(play.scene.ui.obj_Btn_LC_NextLevel.collider.enabled);
				Assert.Equal("0", Play.Get<TextMesh>("Stars_Run").text);
			}
		}

		[Fact]
		public void BackKeyOnEveryScreen()
		{
			using (Play play = new Play())
			{
				// On the main screen, back opens the exit dialog and stays on screen 0.
				Assert.Contains("[exit] exit dialog True", play.Do("back"));
				Assert.Equal(0, UI_Script.Screen_No);
				// Each step: commands, then the screen they reach.
				string[] steps = { "tap Action_Btn_Play|1", "back|0", "tap Action_Btn_Play;tap Action_Btn_Choose_Bike_0;wait 1|2", "back;wait 1|1",
					"tap Action_Btn_Choose_Bike_0;wait 1;tap Action_Btn_Choose_Theme_0;wait 1.5|3", "back;wait 1|2",
					"tap Action_Btn_Choose_Theme_0;wait 1.5;tap Action_Btn_Choose_Level_0;wait 5|4", "back;wait 0.6|5", "back;wait 0.6|4",
					"back;wait 0.6;tap Action_Btn_GP_Help;wait 0.6|6", "back;wait 0.6|5", "back;wait 0.6;hit Flag;wait 1|8", "back;wait 1.5|3",
					"tap Action_Btn_Choose_Level_0;wait 5;hit _collider;wait 2.1|7", "back|3" };
				// Back goes up one screen, with these exceptions: pause and play swap, help
				// returns to pause, and both complete and failed go to level choice.
				foreach (string step in steps)
				{
					play.Do(step.Split('|')[0].Split(';'));
					// The step's own text is the assertion message, so a failing step names
					// itself.
					Assert.True(int.Parse(step.Split('|')[1]) == UI_Script.Screen_No, step);
				}
			}
		}
	}
}
