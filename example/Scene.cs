// The host's part: builds the game's scene in code, as Unity would load it, with every field the
// scripts read set. The screens lie apart, each at its UI camera position; popups stand in front
// of the play HUD with the shared blocker between; buttons are named after the method they call.
using System.Collections.Generic;
using AIS;
using UnityEngine;

namespace Example
{
	public partial class Scene
	{
		/// <summary>
		/// The UI_Script that every command reaches through; the constructor sets every field it
		/// reads.
		/// </summary>
		public UI_Script ui;
		/// <summary>
		/// The order matters. Level star i gets tag i % 4, and BuildWorld names burst set c after
		/// tag c.
		/// </summary>
		static readonly string[] starTags = { "Yellow_Star", "Purple_Star", "Red_Star", "White_Star" };

		/// <summary>Stars in level l of any theme: 5 in even levels, 10 in odd ones.</summary>
		public static int StarsIn(int level) { return level % 2 == 0 ? 5 : 10; }

		/// <summary>
		/// The parent is set before localPosition, so x, y and z are relative to the parent, or to
		/// the world when parent is null. Activity is set last, and false creates the object
		/// hidden.
		/// </summary>
		static GameObject Make(string name, Transform parent, float x, float y, float z = 0f, bool active = true)
		{
			GameObject g = new GameObject(name);
			g.transform.parent = parent;
			g.transform.localPosition = new Vector3(x, y, z);
			g.SetActive(active);
			return g;
		}

		/// <summary>
		/// The Collider makes the object a tap target, and its name picks the method run.
		/// ButtonXExtension picks the hit with the smallest world z. The default z of -0.1
		/// therefore wins over art at z 0, and the hit area is the object's world scale.
		/// </summary>
		static GameObject Button(string name, Transform parent, float x, float y, float z = -0.1f)
		{
			GameObject g = Make(name, parent, x, y, z);
			g.AddComponent<Collider>();
			return g;
		}

		static Renderer Draw(GameObject g, Material material)
		{
			Renderer r = g.AddComponent<Renderer>();
			r.material = material;
			return r;
		}

		static TextMesh Label(string name, Transform parent, float x, float y)
		{
			TextMesh t = Make(name, parent, x, y).AddComponent<TextMesh>();
			t.text = "0";
			return t;
		}

		static ParticleSystem Particles(string name, Transform parent = null)
		{
			return Make(name, parent, 0f, 0f).AddComponent<ParticleSystem>();
		}

		/// <summary>
		/// Needs a parameterless constructor; gives assets such as clips, materials and textures a
		/// name that Show can print.
		/// </summary>
		static T Named<T>(string name) where T : Object, new()
		{
			T o = new T();
			o.name = name;
			return o;
		}

		/// <summary>
		/// The popup starts inactive and at zero scale. A zero scale makes its children's world
		/// scale zero, so none of its buttons can be hit until it is scaled up. The 10 by 7
		/// background sits at local z 0, behind the popup's buttons at -0.1, so taps inside the
		/// popup that miss a button land on it.
		/// </summary>
		static Transform Popup(string name, Transform hud, float z)
		{
			GameObject p = Make(name, hud, 0f, 0f, z, false);
			p.transform.localScale = Vector3.zero;
			Button(name + "_bg", p.transform, 0f, 0f, 0f).transform.localScale = new Vector3(10f, 7f, 1f);
			return p.transform;
		}

		public Scene(string playerPrefsFile)
		{
			// PlayerPrefs is opened before anything is built, so saved values are there by the
			// time BuildWorld loads the scene.
			PlayerPrefs.Open(playerPrefsFile);
			GameObject uiObject = new GameObject("UI");
			ui = uiObject.AddComponent<UI_Script>();
			AISAnimationCurve curve = new AISAnimationCurve();
			// One linear curve object is shared by all four curve fields.
			ui.anim_curve_Bikes = ui.ac = ui.animcurve_levelbuttos = ui.animcurvepopup = curve;

			// Sound: one-shots on the first source, then menu music, theme, engine and title.
			GameObject soundObject = Make("Sound", null, 0f, 0f);
			SoundController sound = ui.sound = soundObject.AddComponent<SoundController>();
			AudioSource[] sources = new AudioSource[5];
			for (int i = 0; i < 5; i++)
				sources[i] = soundObject.AddComponent<AudioSource>();
			sound.mainbg = sources[1];
			sound.Themebg = sources[2];
			sound.bikeAudio = sources[3];
			sound.main_title_sfx = sources[4];
			sound.mainbg.clip = Named<AudioClip>("menu_music");
			sound.main_title_sfx.clip = Named<AudioClip>("title");
			sound.main_title_sfx.clip.length = 2f;
			sound.btn_click = Named<AudioClip>("button");
			sound.btn_other_click = Named<AudioClip>("button_other");
			sound.clip_coin = Named<AudioClip>("coin");
			sound.clip_level_complete = Named<AudioClip>("level_complete");
			sound.clip_level_failed = Named<AudioClip>("level_failed");
			// Theme clip i and bike clip i belong to theme i and bike i, four of each.
			sound.clip_Theme = new AudioClip[4];
			sound.clip_Bikes = new AudioClip[4];
			for (int i = 0; i < 4; i++)
			{
				sound.clip_Theme[i] = Named<AudioClip>("theme_" + i);
				sound.clip_Bikes[i] = Named<AudioClip>("bike_" + i);
			}

			// The UI camera, the screen positions it visits, and what travels with it.
			GameObject uiCamera = Make("UICamera", null, 0f, 100f, -10f);
			// The camera starts at (0, 100, -10), the same point as Mainscreen_cam_pos, so the
			// main screen is in view at start.
			ui.UI_Cam = uiCamera.AddComponent<Camera>();
			ui.cam_trans = uiCamera.transform;
			// The stops are 20 units apart in x at y 100. Each screen root below sits at the same
			// x and y with z 0, 10 units in front of the camera at that stop.
			ui.Mainscreen_cam_pos = Make("Mainscreen_cam_pos", null, 0f, 100f, -10f).transform;
			ui.Bikesel_cam_pos = Make("Bikesel_cam_pos", null, 20f, 100f, -10f).transform;
			ui.Themesel_cam_pos = Make("Themesel_cam_pos", null, 40f, 100f, -10f).transform;
			ui.Levelsel_cam_pos = Make("Levelsel_cam_pos", null, 60f, 100f, -10f).transform;
			ui.Popupscreen_cam_pos = Make("Popupscreen_cam_pos", null, 80f, 100f, -10f).transform;
			// As a child of the camera, the hidden loading screen moves with it to whichever
			// screen is shown.
			ui.obj_LoadingScreen = Make("LoadingScreen", uiCamera.transform, 0f, 0f, 1f, false);
			ui.mat_loading_bg = Draw(ui.obj_LoadingScreen, Named<Material>("loading_bg")).material;
			ui.txt_load_indicator = Label("LoadingText", ui.obj_LoadingScreen.transform, 0f, 0f);
			GameObject ads = Make("AdsScreen", uiCamera.transform, 0f, 0f);
			AISAdsScreen adsScreen = ads.AddComponent<AISAdsScreen>();
			// The dialog is hidden at local z 5 under the ads screen, which moves with the camera.
			// Its two buttons are named after AISAdsScreen's handlers.
			adsScreen.dialog = Make("AdsDialog", ads.transform, 0f, 0f, 5f, false);
			Button("OnOKClicked", adsScreen.dialog.transform, -1.5f, 0f);
			Button("OnCancelClicked", adsScreen.dialog.transform, 1.5f, 0f);
			// One star label per screen, by index: 0 main, 1 bike, 2 theme, 3 level.
			ui.txt_total_stars = new TextMesh[4];

			// Main screen.
			Transform main = Make("MainScreen", null, 0f, 100f).transform;
			Button("Action_Btn_Play", main, -3f, -2f);
			Button("Action_Btn_PlayEasy", main, 0f, -2f);
			// The same Material object is drawn on the pause popup's sound button, so both buttons
			// share it.
			ui.mat_soundbtn = Draw(Button("Action_Btn_Sound", main, 3f, -2f), Named<Material>("sound_button")).material;
			ui.tex_soundon = Named<Texture2D>("sound_on");
			ui.tex_soundoff = Named<Texture2D>("sound_off");
			ui.AISMoreBtn = Button("Action_Btn_More", main, 6f, 3f);
			Button("Action_Btn_Localization", main, -6f, 3f);
			Button("Action_Btn_Facebook", main, 6f, -2f);
			ui.logoutButton = Button("Action_Btn_Logout", main, -6f, -2f);
			ui.txt_total_stars[0] = Label("Stars_Main", main, -6f, 0f);
			// Only slots 0 and 3 are set: the same height and depth, from x -11 to x 12. Slots 1
			// and 2 stay null.
			ui.bike2 = new Transform[4];
			ui.bike2[0] = Make("TitleBike", main, -11f, -1.054304f, -1f).transform;
			ui.bike2[3] = Make("TitleBikeEnd", main, 12f, -1.054304f, -1f).transform;
			ui.ps_mainscreen_dust = Particles("Dust", main);
			GameObject title = Button("Action_Btn_Title", main, 0f, 3f);
			MyLanguage language = title.AddComponent<MyLanguage>();
			language.obj_English_titlebutton = Make("Title_English", title.transform, 0f, 0f);
			// The English title child starts active, and the other starts hidden. The textures
			// listed below are for that other child's material.
			language.obj_other_titlebutton = Make("Title_Other", title.transform, 0f, 0f, 0f, false);
			language.Title_image = Draw(language.obj_other_titlebutton, Named<Material>("title")).material;
			language.tArabic = Named<Texture2D>("title_arabic");
			language.tChinise_simplified = Named<Texture2D>("title_chinese");
			language.tDutch = Named<Texture2D>("title_dutch");
			language.tFranch = Named<Texture2D>("title_french");
			language.tGerman = Named<Texture2D>("title_german");
			language.tHindi = Named<Texture2D>("title_hindi");
			language.tJapanise = Named<Texture2D>("title_japanese");
			language.tKorean = Named<Texture2D>("title_korean");
			language.tRusian = Named<Texture2D>("title_russian");
			language.tSpanish = Named<Texture2D>("title_spanish");

			// Bike selection: a carousel of four views, only the middle one in view; the next two
			// wait at the left, the previous one at the right.
			Transform bikeScreen = Make("BikeScreen", null, 20f, 100f).transform;
			Button("Action_Btn_Bike_Next", bikeScreen, 7f, 0f);
			Button("Action_Btn_Bike_Previous", bikeScreen, -7f, 0f);
			Button("Action_Btn_Bike_Back", bikeScreen, -7f, 4f);
			ui.txt_total_stars[1] = Label("Stars_Bike", bikeScreen, 6f, 4f);
			ui.LeftPos = Make("LeftPos", bikeScreen, -12f, 0f).transform;
			ui.Middlepos = Make("Middlepos", bikeScreen, 0f, 0f).transform;
			ui.RightPos = Make("RightPos", bikeScreen, 12f, 0f).transform;
			ui.View = new Transform[4];
			ui.Btn_Choose_Bike_Lock = new GameObject[4];
			ui.rotatewheels = new Rotate_Wheels[8];
			Material wheel = Named<Material>("wheel");
			for (int i = 0; i < 4; i++)
			{
				// View 0 sits at the middle (x 0), view 3 at the right (x 12), and views 1 and 2
				// both at the left (x -12). For example, i = 2 gives -12.
				ui.View[i] = Make("View" + i, bikeScreen, i == 0 ? 0f : i == 3 ? 12f : -12f, 0f).transform;
				Button("Action_Btn_Choose_Bike_" + i, ui.View[i], 0f, -2f);
				// Bike 0 has no lock. Each lock covers its choose button at z -1, nearer than
				// -0.1, so while a lock is active it takes the tap.
				if (i > 0)
					ui.Btn_Choose_Bike_Lock[i] = Button("Btn_Choose_Bike_Lock" + i, ui.View[i], 0f, -2f, -1f);
				for (int w = 0; w < 2; w++)
				{
					GameObject wheelObject = Make("View" + i + "_Wheel" + w, ui.View[i], w * 3f - 1.5f, 0f);
					Draw(wheelObject, wheel);
					// Wheel w of view i lands at slot i * 2 + w. View 2's second wheel, for
					// example, is slot 5.
					ui.rotatewheels[i * 2 + w] = wheelObject.AddComponent<Rotate_Wheels>();
				}
			}

			// Theme selection.
			Transform themeScreen = Make("ThemeScreen", null, 40f, 100f).transform;
			Button("Action_Btn_Theme_Back", themeScreen, -7f, 4f);
			ui.txt_total_stars[2] = Label("Stars_Theme", themeScreen, 6f, 4f);
			ui.Btn_Choose_Theme_Lock = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				// x = i * 3 - 4.5 places the four themes at -4.5, -1.5, 1.5 and 4.5. Themes 1 to 3
				// get a lock at the same spot, one unit nearer.
				Button("Action_Btn_Choose_Theme_" + i, themeScreen, i * 3f - 4.5f, 0f);
				if (i > 0)
					ui.Btn_Choose_Theme_Lock[i] = Button("Btn_Choose_Theme_Lock" + i, themeScreen, i * 3f - 4.5f, 0f, -1f);
			}

			// Level selection: ten buttons, bunched until they fill in.
			Transform levelScreen = Make("LevelScreen", null, 60f, 100f).transform;
			Button("Action_Btn_Level_Back", levelScreen, -7f, 4f);
			ui.txt_total_stars[3] = Label("Stars_Level", levelScreen, 6f, 4f);
			Transform levels = Make("LevelButtons", levelScreen, -1f, 1f).transform;
			ui.mat_star1off = Named<Material>("star_off");
			ui.mat_star2on = Named<Material>("star_on");
			ui.level_buttons = new Transform[10];
			for (int i = 0; i < 10; i++)
			{
				// x = i % 5 - 4 spaces each row one unit apart, from -4 to 0; buttons 0-4 sit on y
				// 0 and buttons 5-9 one row lower. Button 7, for example, is at (-2, -2.615824)
				// inside LevelButtons.
				Transform b = ui.level_buttons[i] = Button("Action_Btn_Choose_Level_" + i, levels, i % 5 - 4f, i < 5 ? 0f : -2.615824f, -0.5f).transform;
				Draw(Make("Level" + i + "_bg", b, 0f, 0f), Named<Material>("level_button"));
				Transform icons = Make("Level" + i + "_stars", b, 0f, -0.3f).transform;
				for (int j = 0; j < 3; j++)
					Draw(Make("Level" + i + "_star" + j, icons, j * 0.3f - 0.3f, 0f), ui.mat_star1off);
			}

			// Play HUD, the blocker, then the popups in front of it.
			Transform hud = Make("PlayScreen", null, 80f, 100f).transform;
			Button("Action_Btn_Pause", hud, 7.5f, 4f);
			TextMesh runStars = Label("Stars_Run", hud, -7f, 4f);
			// The 18 by 10 blocker sits at z -2, nearer than the HUD's buttons at -0.1 but behind
			// the popups at -3 and -4. While active, it takes taps meant for the HUD around an
			// open popup.
			ui.popup_collider = Button("PopupBlocker", hud, 0f, 0f, -2f);
			ui.popup_collider.transform.localScale = new Vector3(18f, 10f, 1f);
			ui.popup_collider.SetActive(false);
			ui.Game_Paused_popup = Popup("Popup_Paused", hud, -3f);
			Button("Action_Btn_GP_Resume", ui.Game_Paused_popup, 0f, 1.5f);
			Button("Action_Btn_GP_Replay", ui.Game_Paused_popup, -2f, 0f);
			Button("Action_Btn_GP_Level", ui.Game_Paused_popup, 2f, 0f);
			Button("Action_Btn_GP_Help", ui.Game_Paused_popup, 0f, -1.5f);
			Draw(Button("Action_Btn_GP_Soundonoff", ui.Game_Paused_popup, 2f, 1.5f), ui.mat_soundbtn);
			// At z -4, Help is nearer than the pause popup at -3, so its close button wins where
			// the two overlap.
			ui.Helpscreen = Popup("Popup_Help", hud, -4f);
			Button("Action_Btn_Help_Close", ui.Helpscreen, 3f, 2f);
			ui.Level_Completed_popup = Popup("Popup_LevelComplete", hud, -3f);
			ui.obj_Btn_LC_NextLevel = Button("Action_Btn_LC_NextLevel", ui.Level_Completed_popup, 2f, -1f);
			Draw(Make("NextLevel_bg", ui.obj_Btn_LC_NextLevel.transform, 0f, 0f), Named<Material>("next_level_button"));
			Button("Action_Btn_LC_Reply", ui.Level_Completed_popup, 0f, -1f);
			Button("Action_Btn_LC_Level", ui.Level_Completed_popup, -2f, -1f);
			Button("Action_Btn_LC_Facebook", ui.Level_Completed_popup, 2f, -2.5f);
			ui.lclogoutbutton = Button("Action_Btn_Lc_Logout", ui.Level_Completed_popup, -2f, -2.5f);
			// The three rating stars sit at x -1, 0 and 1 and start with the off material. Their
			// particle bursts sit at the popup's origin.
			ui.lc_stars = Make("LC_Stars", ui.Level_Completed_popup, 0f, 1.5f).transform;
			ui.mat_staron = Named<Material>("rating_on");
			ui.mat_staroff = Named<Material>("rating_off");
			ui.ps_stars = new ParticleSystem[3];
			for (int i = 0; i < 3; i++)
			{
				Draw(Make("LC_Star" + i, ui.lc_stars, i - 1f, 0f), ui.mat_staroff);
				ui.ps_stars[i] = Particles("LC_Burst" + i, ui.Level_Completed_popup);
			}
			ui.Level_Failed_popup = Popup("Popup_LevelFailed", hud, -3f);
			Button("Action_Btn_LF_Reply", ui.Level_Failed_popup, -1f, 0f);
			Button("Action_Btn_LF_Level", ui.Level_Failed_popup, 1f, 0f);

			// BuildWorld must run last, because it loads the scene and plays one frame; anything
			// built after it would miss the load.
			BuildWorld(runStars);
		}
	}
}
