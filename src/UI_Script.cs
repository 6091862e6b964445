/*
 * Runs the menus, level flow and popups of a bike racing game from one MonoBehaviour. A camera
 * moves between fixed screen anchors, and the static Screen_No records which screen or popup is
 * showing so that Escape can back out of it. Progress is read from PlayerPrefs in Start and
 * written back through the stars and fbstar setters and Update_Level_Buttons; it covers the
 * highest unlocked level per theme (l1–l4), star totals, sound state and bought bikes and themes.
 * Picking a level loads a prefab from Resources behind a timed loading screen and starts the
 * chosen bike's physics. The pause, complete and failed popups then either reset the bike in place
 * or tear the level down and return to level selection. Input is gated by InputX.enabled, which
 * coroutines and Invoke calls turn off for the length of an animation and back on afterwards.
 */
using UnityEngine;
using System.Collections;
using AIS;
using Facebook;
using System;

public class UI_Script : MonoBehaviour
{
	public SoundController sound;

	public Camera UI_Cam;
	public Transform cam_trans;
	public GameObject maincam;
	public Transform Mainscreen_cam_pos;
	public Transform Bikesel_cam_pos;
	public Transform Themesel_cam_pos;
	public Transform Levelsel_cam_pos;
	public Transform Popupscreen_cam_pos;
	public Transform Shopscreen_cam_pos;

	/// <summary>
	/// Index into bikes, lerpbikes, lerpbike and bikecontroller; every gameplay method uses it to
	/// address the active bike, so those four arrays must line up by index.
	/// </summary>
	public static int Selected_bike;
	public static int Selected_Theme;
	public static int Selected_Level;
	/// <summary>
	/// Screen state read by Change_Screen_OnEscape and OnApplicationPause: 0 main, 1 bike select, 2
	/// theme select, 3 level select, 4 playing, 5 paused, 6 help, 7 level failed, 8 level complete.
	/// </summary>
	public static int Screen_No = 0;
	public static bool easyMode;

	public GameObject[] bikes;
	public GameObject[] lerpbikes;
	public Lerp_Bike[] lerpbike;
	public BikeController[] bikecontroller;
	public GameObject[] Themebg;
	public Transform[] bike1;
	public Transform[] bike2;
	public AISAnimationCurve anim_curve_Bikes;

	public Texture2D tex_soundon;
	public Texture2D tex_soundoff;
	public Material mat_soundbtn;
	/// <summary>
	/// Full colour of an unlocked level button, captured in Start from the first button's material
	/// before any button is recoloured.
	/// </summary>
	private Color color_btn_1;
	/// <summary>
	/// Same colour as color_btn_1 but with alpha 0.4, used to dim locked level buttons and the
	/// unavailable next-level button.
	/// </summary>
	private Color color_btn_2;
	public Material mat_star1off;
	public Material mat_star2on;
	public GameObject AISMoreBtn;
	/// <summary>
	/// Hidden spot for the More button, 10 units above its scene position; it is parked there while
	/// a level is being played.
	/// </summary>
	private Vector3 pos_morebtn_out;
	private Vector3 pos_morebtn_in;
	/// <summary>
	/// Mirrors the last value given to the bikestate setter, true while the bike sound should be
	/// playing.
	/// </summary>
	public static bool isplayed;
	public ParticleSystem ps_mainscreen_dust;

	private void Awake()
	{
		// Keeps the device screen awake while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		AISFBShare.Instance.Init(this);
	}

	// Use this for initialization
	void Start ()
	{
		GoogleAnalytics.instance.Add(new GALevel("Main Screen"));
		// The button's scene position is stored first, so that the hidden position can be built
		// from it and _Goto_LevelScreen can restore it.
		pos_morebtn_in = AISMoreBtn.transform.localPosition;
		pos_morebtn_out = new Vector3(pos_morebtn_in.x,pos_morebtn_in.y+10,pos_morebtn_in.z);

		Screen_No = 0;
		// Defaults to the sound-on texture; _update_SoundStatus below replaces it when a saved
		// muted state exists.
		mat_soundbtn.mainTexture = tex_soundon;
		Start_MainScreen_Animation();


		#region Set Values
		// The presence of this key is taken to mean the four progress values were saved before. On
		// a first run the static l1–l4 still hold their default 0, so saving them stores "only the
		// first level unlocked" for every theme.
		if (PlayerPrefs.HasKey("Levleunlockdata"))
		{
			PlayerPrefsX.GetInt("l1", out l1);
			PlayerPrefsX.GetInt("l2", out l2);
			PlayerPrefsX.GetInt("l3", out l3);
			PlayerPrefsX.GetInt("l4", out l4);
		}
		else
		{
			PlayerPrefsX.SetInt("Levleunlockdata",0);
			PlayerPrefsX.SetInt("l1",l1);
			PlayerPrefsX.SetInt("l2",l2);
			PlayerPrefsX.SetInt("l3",l3);
			PlayerPrefsX.SetInt("l4",l4);
		}
		if (PlayerPrefs.HasKey("fbstar"))
		{
			// Going through the fbstar setter writes the same value back to PlayerPrefs; on the
			// first-run branch it stores the starting 0.
			PlayerPrefsX.GetInt("fbstar", out total_facebook_star);
			fbstar = total_facebook_star;
		}
		else
		{
			PlayerPrefsX.SetInt("fbstar",0);
			total_facebook_star = 0;
			fbstar = total_facebook_star;
		}
		if (PlayerPrefs.HasKey("Coins"))
		{
			PlayerPrefsX.GetInt("Coins", out totalstars);
			// The stars setter also writes the total into all four txt_total_stars labels, so that
			// array needs at least four entries.
			stars = totalstars;
		}
		else
		{
			PlayerPrefsX.SetInt("Coins",0);
			totalstars = 0;
			stars = totalstars;
		}
		_Restore_Bike_Theme();
		_update_SoundStatus();
		#endregion Set Values

		// Must run before any Unlock_level_Buttons call recolours the buttons, otherwise a dimmed
		// colour could be captured as the "unlocked" colour.
		color_btn_1 = level_buttons[0].GetChild(0).gameObject.renderer.material.color;
		color_btn_2 = color_btn_1;
		color_btn_2.a = 0.4f;
		AISAdManager.ShowAds (true);

		// The loading background fades from this colour with alpha 0 to its authored colour; only
		// the alpha is animated later.
		color_strat_lbg = mat_loading_bg.color;
		color_end_lbg = color_strat_lbg;
		color_strat_lbg.a = 0f;
		sound.Play_Title_Sound ();
	}
	void OnEnable(){

	}
	/// <summary>
	/// Write-only switch for the looping bike sound. Setting it true plays the sound and false
	/// stops it, and the value is recorded in the static isplayed.
	/// </summary>
	private bool bikestate
	{
		set
		{
			isplayed = value;
			if(isplayed)
				sound.play_bike_sound ();
			else
				sound.stop_bike_sound ();
		}
	}
	void Update()
	{
		// Button input is handed this component and UI_Cam every frame; the Escape check runs
		// after it in the same frame.
		ButtonXExtension.ProcessInput (this, this.UI_Cam);
		if (InputX.GetKeyUp (KeyCode.Escape)) 
		{
			Change_Screen_OnEscape ();	
		}
	}
	/// <summary>
	/// Escape backs out of whatever Screen_No shows. On the main screen it opens the exit dialog;
	/// while playing (4) it pauses; in the pause popup (5) it resumes; in the failed or complete
	/// popup it returns to level selection. Values outside 0–8 do nothing.
	/// </summary>
	public void Change_Screen_OnEscape()
	{
		switch (Screen_No) {
		case 0:
			AISExitPopUp.Instance.ShowExitDialog (true);
			break;
		case 1:
			Action_Btn_Bike_Back ();
			break;
		case 2:
			Action_Btn_Theme_Back ();
			break;
		case 3:
			Action_Btn_Level_Back ();
			break;
		case 4:
			Action_Btn_Pause ();
			break;
		case 5:
			Action_Btn_GP_Resume ();
			break;
		case 6:
			Action_Btn_Help_Close ();
			break;
		case 7:
			Action_Btn_LF_Level ();
			break;
		case 8:
			Action_Btn_LC_Level ();
			break;
		default:
			break;
		}
	}

	#region mainmenu scrren

	/// <summary>
	/// Starts the title-screen bike sliding toward bike2[3] and the dust particles; _check_bike_pos
	/// loops the ride.
	/// </summary>
	private void Start_MainScreen_Animation()
	{
		Animation2D.DoAnimate(bike2[0],bike2[3].localPosition,Animation2D.AnimationMode.linear,false,0f,anim_curve_Bikes,10f,Vector3.one);
		ps_mainscreen_dust.Play();
		StartCoroutine("_check_bike_pos");
	}
	/// <summary>
	/// Checks every 3 seconds rather than every frame. Once the bike's x passes 10.9 it is snapped
	/// back to x = -11 and its animation is restarted, so it crosses the screen again. It must be
	/// stopped by name, which Stop_Mainscreen_Animation does.
	/// </summary>
	private IEnumerator _check_bike_pos()
	{
		while (true)
		{
			if(bike2[0].localPosition.x > 10.9f)
			{
				bike2[0].localPosition = new Vector3(-11,-1.054304f,-1);
				Animation2D.StopAndRemoveAllAnimations(bike2[0]);
				Animation2D.DoAnimate(bike2[0],bike2[3].localPosition,Animation2D.AnimationMode.linear,false,0f,anim_curve_Bikes,10f,Vector3.one);
			}
			yield return new WaitForSeconds(3f);
		}
	}
	/// <summary>
	/// Stops the coroutine before clearing the animation, so the bike is not restarted, and parks
	/// it at the same start position the loop uses.
	/// </summary>
	private void Stop_Mainscreen_Animation()
	{
		ps_mainscreen_dust.Stop();
		StopCoroutine("_check_bike_pos");
		Animation2D.StopAndRemoveAllAnimations(bike2[0]);
		bike2[0].localPosition = new Vector3(-11,-1.054304f,-1);
	}

	/// <summary>
	/// Differs from Action_Btn_PlayEasy only in clearing easyMode. The camera jumps straight to the
	/// bike screen instead of gliding.
	/// </summary>
	private void Action_Btn_Play()
	{
		GoogleAnalytics.instance.Add(new GALevel("Bike Selection Screen"));
		sound.Play_Button_sound();
		Screen_No = 1;
		Stop_Mainscreen_Animation();
		easyMode = false;
		cam_trans.position = Bikesel_cam_pos.localPosition;
	}

	private void Action_Btn_PlayEasy()
	{
		GoogleAnalytics.instance.Add(new GALevel("Bike Selection Screen"));
		sound.Play_Button_sound();
		Screen_No = 1;
		Stop_Mainscreen_Animation();
		easyMode = true;
		cam_trans.position = Bikesel_cam_pos.localPosition;
	}
	private void Action_Btn_Title()
	{
		sound.Play_Title_Sound ();
	}

	/// <summary>
	/// True means muted. Both sound buttons and _update_SoundStatus keep it in step with
	/// AudioListener.volume and the saved "Sound_status" (1 on, 0 off).
	/// </summary>
	private bool toogle_sound;
	/// <summary>
	/// Toggles the global volume between 1 and 0 and saves the choice; the click sound is only
	/// played on the branch that turns sound back on.
	/// </summary>
	private void Action_Btn_Sound()
	{
		if (toogle_sound)
		{
			sound.Play_Other_Button_Sound();
			mat_soundbtn.mainTexture = tex_soundon;
			AudioListener.volume = 1f;
			toogle_sound = false;
			PlayerPrefsX.SetInt("Sound_status",1);
		}
		else
		{
			mat_soundbtn.mainTexture = tex_soundoff;
			AudioListener.volume = 0f;
			toogle_sound = true;
			PlayerPrefsX.SetInt("Sound_status",0);
		}
	}

	private void Action_Btn_More()
	{
		sound.Play_Other_Button_Sound();
	}

	private void Action_Btn_Localization()
	{
		sound.Play_Other_Button_Sound();
	}
	#endregion

	#region bike selection screen
	/// <summary>
	/// Write-only; stores the Facebook star total both in the static field and in PlayerPrefs.
	/// </summary>
	private int fbstar
	{
		set
		{
			total_facebook_star = value;
			PlayerPrefsX.SetInt("fbstar",value);
		}
	}
	private int shopfrom;
	public TextMesh[] txt_total_stars;
	/// <summary>
	/// Write-only; a single assignment updates the static total, the four on-screen labels and the
	/// saved "Coins" value together.
	/// </summary>
	private int stars
	{
		set
		{
			totalstars = value;
			txt_total_stars[0].text = value.ToString();
			txt_total_stars[1].text = value.ToString();
			txt_total_stars[2].text = value.ToString();
			txt_total_stars[3].text = value.ToString();
			PlayerPrefsX.SetInt("Coins",value);
		}
	}

	public static int totalstars;
	public static int total_facebook_star;
	public int[] Prise_Bikes;
	public int[] Prise_Themes;
	public GameObject[] Btn_Choose_Bike_Lock;
	public GameObject[] Btn_Choose_Theme_Lock;
	public GameObject tex_purchased;
	public GameObject tex_prise;
	public GameObject btn_remove_add;

	public GameObject DummyRect;
	private float mouseposlast;
	/// <summary>
	/// Which of the four View panels is centred on the bike screen, always kept in 0–3.
	/// </summary>
	private int curruntview;
	public Transform[] View;
	public Transform LeftPos;
	public Transform Middlepos;
	public Transform RightPos;
	public AISAnimationCurve ac;
	public Rotate_Wheels[] rotatewheels;

	/// <summary>
	/// Carousel step to the right. For example, with curruntview 3, the increment reaches 4 and
	/// wraps to 0. View[2] is then snapped to the left slot to come in next, View[0] slides to the
	/// middle and View[3], the old middle, slides to the right.
	/// </summary>
	private void Action_Btn_Bike_Next()
	{
		sound.Play_Other_Button_Sound();
		_Rotate_Wheels(-2.3f);
		curruntview++;
		if(curruntview == 4)
		{
			curruntview = 0;
		}
		// Input stays off for 1.6 s, just past the 1.5 s slide, so a second press cannot start a
		// slide while the panels are still moving.
		InputX.enabled = false;
		Invoke("_startinput",1.6f);
		switch (curruntview) {
		case 0:
		{
			View[2].transform.localPosition = LeftPos.localPosition;
			Animation2D.DoAnimate(View[0].transform,Middlepos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			Animation2D.DoAnimate(View[3].transform,RightPos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			StartCoroutine(stop_anim(0,3));
			break;
		}
		case 1:
		{
			View[3].transform.localPosition = LeftPos.localPosition;
			Animation2D.DoAnimate(View[1].transform,Middlepos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			Animation2D.DoAnimate(View[0].transform,RightPos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			StartCoroutine(stop_anim(1,0));
			break;
		}
		case 2:
		{
			View[0].transform.localPosition = LeftPos.localPosition;
			Animation2D.DoAnimate(View[2].transform,Middlepos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			Animation2D.DoAnimate(View[1].transform,RightPos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			StartCoroutine(stop_anim(2,1));
			break;
		}
		case 3:
		{
			View[1].transform.localPosition = LeftPos.localPosition;
			Animation2D.DoAnimate(View[3].transform,Middlepos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			Animation2D.DoAnimate(View[2].transform,RightPos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			StartCoroutine(stop_anim(3,2));
			break;
		}
		default:
			break;
		}
	}
	/// <summary>
	/// Mirror of Action_Btn_Bike_Next. The old middle panel slides left, the one on the right moves
	/// to the middle, and the one that will follow is snapped into the right slot. A decrement from
	/// 0 wraps to 3.
	/// </summary>
	private void Action_Btn_Bike_Previous()
	{
		sound.Play_Other_Button_Sound();
		_Rotate_Wheels(2.3f);
		curruntview--;
		if(curruntview == -1)
		{
			curruntview = 3;
		}
		InputX.enabled = false;
		Invoke("_startinput",1.6f);
		switch (curruntview) {
		case 0:
		{
			Animation2D.DoAnimate(View[1].transform,LeftPos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			View[3].transform.localPosition = RightPos.localPosition;
			Animation2D.DoAnimate(View[0].transform,Middlepos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			StartCoroutine(stop_anim(1,0));
			break;
		}
		case 1:
		{
			Animation2D.DoAnimate(View[2].transform,LeftPos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			View[0].transform.localPosition = RightPos.localPosition;
			Animation2D.DoAnimate(View[1].transform,Middlepos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			StartCoroutine(stop_anim(2,1));
			break;
		}
		case 2:
		{
			Animation2D.DoAnimate(View[3].transform,LeftPos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			View[1].transform.localPosition = RightPos.localPosition;
			Animation2D.DoAnimate(View[2].transform,Middlepos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			StartCoroutine(stop_anim(3,2));
			break;
		}
		case 3:
		{
			Animation2D.DoAnimate(View[0].transform,LeftPos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			View[2].transform.localPosition = RightPos.localPosition;
			Animation2D.DoAnimate(View[3].transform,Middlepos.localPosition,Animation2D.AnimationMode.linear,false,0f,ac,1.5f,Vector3.one);
			StartCoroutine(stop_anim(0,3));
			break;
		}
		default:
			break;
		}
	}
	/// <summary>
	/// Runs from Invoke after a carousel slide: turns input back on and stops the wheel spin set
	/// for the slide.
	/// </summary>
	private void _startinput()
	{
		InputX.enabled = true;
		_Rotate_Wheels(0f);
	}
	private void _Rotate_Wheels(float speed)
	{
		for (int i =0; i<rotatewheels.Length;i++) {
			rotatewheels[i].Rotation_Speed = speed;
		}
	}
	/// <summary>
	/// Clears the two slide animations once their 1.5 s run has finished, so the panels are free to
	/// be moved again.
	/// </summary>
	private IEnumerator stop_anim(int t1,int t2)
	{
		yield return new WaitForSeconds(1.5f);
		Animation2D.StopAndRemoveAllAnimations(View[t1]);
		Animation2D.StopAndRemoveAllAnimations(View[t2]);
	}
	/// <summary>
	/// Stores the chosen bike and glides the camera to theme selection; Camera_lerp disables input
	/// until the camera arrives.
	/// </summary>
	private void Action_Btn_Choose_Bike(int index)
	{
		GoogleAnalytics.instance.Add (new GALevel ("Theme Selection Screen"));
		sound.Play_Button_sound();
		Selected_bike = index;
		Screen_No = 2;
		StartCoroutine(Camera_lerp(Themesel_cam_pos.localPosition));
	}
	private void Action_Btn_Bike_Back()
	{
		GoogleAnalytics.instance.Add (new GALevel ("Main Screen"));
		sound.Play_Title_Sound ();
		sound.Play_Other_Button_Sound();
		Screen_No = 0;
		Start_MainScreen_Animation();
		cam_trans.position = Mainscreen_cam_pos.localPosition;
	}
	
	#endregion

	#region theme selection screen
	private void Action_Btn_Theme_Back()
	{
		GoogleAnalytics.instance.Add (new GALevel ("Bike Selection Screen"));
		sound.Play_Other_Button_Sound();
		Screen_No = 1;
		StartCoroutine(Camera_lerp(Bikesel_cam_pos.localPosition));
	}
	/// <summary>
	/// Camera_lerp is called with input checking off, so input is restored by the Invoke after a
	/// fixed 1.2 s instead, while the level buttons fly in. Theme indexes 0–3 pick l1–l4 as the
	/// highest unlocked level; any other index leaves the buttons as they were.
	/// </summary>
	private void Action_Btn_Choose_Theme(int index)
	{
		GoogleAnalytics.instance.Add (new GALevel ("Level Selection Screen"));
		sound.Play_Button_sound();
		Screen_No = 3;
		Selected_Theme = index;
		StartCoroutine(Camera_lerp(Levelsel_cam_pos.localPosition,false));
		InputX.enabled = false;
		_Animate_Level_Butttons();
		Invoke("Enable_Input",1.2f);
		switch (index) {
			case 0:
			{
				Unlock_level_Buttons(l1);
				break;
			}
			case 1:
			{
				Unlock_level_Buttons(l2);
				break;
			}
			case 2:
			{
				Unlock_level_Buttons(l3);
				break;
			}
			case 3:
			{
				Unlock_level_Buttons(l4);
				break;
			}
			default:
			{
				
				break;
			}
		}
	}
	#endregion


	#region Gameplay screens
	/// <summary>
	/// Highest unlocked level index per theme, in 0–9; Unlock_level_Buttons enables every button up
	/// to and including it.
	/// </summary>
	public static int l1;
	public static int l2;
	public static int l3;
	public static int l4;
	private GameObject level_prefeb_referance;
	private GameObject loaded_level;
	private string level_path;
	/// <summary>
	/// Builds a Resources path such as "LevelData/Theme1/Level_3" for theme 1 and level 3 and
	/// instantiates it. The prefab must exist there, and the instance is kept in loaded_level for
	/// Unload_level and _Reset_Star.
	/// </summary>
	private void Load_Level(int sel_level)
	{
		level_path = "LevelData/Theme"+Selected_Theme.ToString()+"/Level_"+sel_level.ToString();
		level_prefeb_referance = Resources.Load(level_path, typeof(GameObject)) as GameObject;
		loaded_level = Instantiate(level_prefeb_referance) as GameObject;
	}
	/// <summary>
	/// Destroys the level instance, then asks Unity to release assets no longer referenced.
	/// </summary>
	private void Unload_level()
	{
		Destroy(loaded_level);
		Resources.UnloadUnusedAssets();
	}
	public Transform[] level_buttons;

	public AISAnimationCurve animcurve_levelbuttos;

	/// <summary>
	/// Moves the ten level buttons into a five-by-two grid, with x from -4 to 6 in steps of 2.5 on
	/// rows y = 0 and y = -2.6158. The fifth argument grows by 0.1 per button, so they arrive one
	/// after another.
	/// </summary>
	private void _Animate_Level_Butttons()
	{
		Animation2D.DoAnimate(level_buttons[0],new Vector3(-4f,0f,-1f),Animation2D.AnimationMode.linear,false,0.0f,animcurve_levelbuttos,0.1f,Vector3.one);
		Animation2D.DoAnimate(level_buttons[1],new Vector3(-1.5f,0f,-1f),Animation2D.AnimationMode.linear,false,0.1f,animcurve_levelbuttos,0.2f,Vector3.one);
		Animation2D.DoAnimate(level_buttons[2],new Vector3(1f,0f,-1f),Animation2D.AnimationMode.linear,false,0.2f,animcurve_levelbuttos,0.3f,Vector3.one);
		Animation2D.DoAnimate(level_buttons[3],new Vector3(3.5f,0f,-1f),Animation2D.AnimationMode.linear,false,0.3f,animcurve_levelbuttos,0.4f,Vector3.one);
		Animation2D.DoAnimate(level_buttons[4],new Vector3(6f,0f,-1f),Animation2D.AnimationMode.linear,false,0.4f,animcurve_levelbuttos,0.5f,Vector3.one);
		Animation2D.DoAnimate(level_buttons[5],new Vector3(-4f,-2.6158f,-1f),Animation2D.AnimationMode.linear,false,0.5f,animcurve_levelbuttos,0.6f,Vector3.one);
		Animation2D.DoAnimate(level_buttons[6],new Vector3(-1.5f,-2.6158f,-1f),Animation2D.AnimationMode.linear,false,0.6f,animcurve_levelbuttos,0.7f,Vector3.one);
		Animation2D.DoAnimate(level_buttons[7],new Vector3(1f,-2.6158f,-1f),Animation2D.AnimationMode.linear,false,0.7f,animcurve_levelbuttos,0.8f,Vector3.one);
		Animation2D.DoAnimate(level_buttons[8],new Vector3(3.5f,-2.6158f,-1f),Animation2D.AnimationMode.linear,false,0.8f,animcurve_levelbuttos,0.9f,Vector3.one);
		Animation2D.DoAnimate(level_buttons[9],new Vector3(6f,-2.6158f,-1f),Animation2D.AnimationMode.linear,false,0.9f,animcurve_levelbuttos,1f,Vector3.one);
	}

	/// <summary>
	/// Stacks the buttons back at their starting spots before the next fly-in. Each row steps x by
	/// 1 from -4, giving -4 to 0, and sits slightly nearer (z -0.5) than the animated grid
	/// positions.
	/// </summary>
	private void _Reset_level_Buttons()
	{
		float tempf = -4f;		//x position
		float tempfd = -4f; 		//x position
		for(int i=0;i<5;i++)
		{
			level_buttons[i].localPosition = new Vector3(tempf,0f,-0.5f);
			tempf++;
		}

		for(int i=5;i<10;i++)
		{
			level_buttons[i].localPosition = new Vector3(tempfd,-2.615824f,-0.5f);
			tempfd++;
		}
	}

	private void Action_Btn_Level_Back()
	{
		GoogleAnalytics.instance.Add (new GALevel ("Theme Selection Screen"));
		sound.Play_Other_Button_Sound();
		Screen_No = 2;
		StartCoroutine(Camera_lerp(Themesel_cam_pos.localPosition));
		// The reset is deferred 0.5 s so the buttons jump back only after the camera has started
		// moving away.
		Invoke ("_Reset_level_Buttons",0.5f);
	}

	/// <summary>
	/// Input stays off until the loading coroutine opens the gameplay popup, and the More button is
	/// moved out of view for play.
	/// </summary>
	private void Action_Btn_Choose_Level(int index)
	{
		GoogleAnalytics.instance.Add (new GALevel ("Play Area"));
		InputX.enabled = false;
		AISMoreBtn.transform.localPosition = pos_morebtn_out;
		sound.Play_Button_sound();
		Selected_Level = index;
		StartCoroutine(_load_selected_level());
	}
		
	public GameObject obj_LoadingScreen;
	public Material mat_loading_bg;
	private Color color_strat_lbg;
	private Color color_end_lbg;
	/// <summary>
	/// The level is instantiated at once. Then the background fades in at half speed per second,
	/// which takes about 2 s. The percentage label then counts 0 to 99 over about 2 s more before
	/// "100%" is shown. The label is a timed display and does not track any loading work.
	/// </summary>
	private IEnumerator  _load_selected_level()
	{
		obj_LoadingScreen.SetActive(true);
		Load_Level(Selected_Level);
		float tempf = 0f;
		mat_loading_bg.color = color_strat_lbg;
		txt_load_indicator.text = "0%";
		while (tempf<1f) {
			tempf += Time.deltaTime*0.5f;
			color_end_lbg.a = tempf;
			mat_loading_bg.color = color_end_lbg;
			yield return null;
		}
		tempf = 0f;
		while (tempf<0.99f) {
			tempf += Time.deltaTime * 0.5f;
			txt_load_indicator.text = (tempf*100f).ToString("f0")+"%";
			yield return null;
		}
		txt_load_indicator.text = "100%";
		obj_LoadingScreen.SetActive(false);
		sound.Play_level_bg(Selected_Theme,Selected_bike);
		Screen_No = 4;
		StartCoroutine(Camera_lerp(Popupscreen_cam_pos.localPosition));
		Invoke("_Reset_level_Buttons",1f);
		bikes[Selected_bike].SetActive(true);
		lerpbikes[Selected_bike].SetActive(true);
		// The chosen bike's body and both wheels lose any leftover motion before play begins.
		bikecontroller[Selected_bike].GetComponent<Rigidbody>().isKinematic = false;
		bikecontroller[Selected_bike].GetComponent<Rigidbody>().velocity = Vector3.zero;
		bikecontroller[Selected_bike].GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		bikecontroller[Selected_bike].Frontwheel.GetComponent<Rigidbody>().velocity = Vector3.zero;
		bikecontroller[Selected_bike].Frontwheel.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		bikecontroller[Selected_bike].Rearwheel.GetComponent<Rigidbody>().velocity = Vector3.zero;
		bikecontroller[Selected_bike].Rearwheel.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		maincam.SetActive(true);
		CameraFocus.Instance.FocusTarget = lerpbikes[Selected_bike].transform;
		Themebg[Selected_Theme].SetActive(true);
		// Levels run 0–9, so a next-level button is offered for levels 0–8 and greyed out and
		// unclickable on level 9.
		if (Selected_Level <= 8)
		{
			obj_Btn_LC_NextLevel.collider.enabled = true;
			obj_Btn_LC_NextLevel.transform.GetChild(0).renderer.material.color = color_btn_1;
		}
		else
		{
			obj_Btn_LC_NextLevel.collider.enabled = false;
			obj_Btn_LC_NextLevel.transform.GetChild(0).renderer.material.color = color_btn_2;
		}
		bikestate = true;
		// The per-run star counter starts at zero for the new attempt.
		BikeController.starcount = 0;
		bikecontroller[Selected_bike].txt_star.text = "0";
	}

	/// <summary>
	/// Pauses only when the app is backgrounded during active play (Screen_No 4); in menus or
	/// popups it does nothing.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus && Screen_No==4) 
		{
			Action_Btn_Pause();
		}
	}

	private void Action_Btn_Pause()
	{
		Screen_No=5;
		sound.Play_Other_Button_Sound();
		bikecontroller[Selected_bike].Pausebike (true);
		StartCoroutine(_Popup_Animation(Game_Paused_popup,true));
		bikestate = false;
	}

	#region Game pause popup
	public Transform Game_Paused_popup;
	public Transform Level_Completed_popup;
	public Transform Level_Failed_popup;
	public Transform Target_Popup;
	public GameObject popup_collider;
	public AISAnimationCurve animcurvepopup;
	/// <summary>
	/// Names the deferred action that OnOKClicked runs; it must match one of the three method-name
	/// strings compared there exactly.
	/// </summary>
	public string ActionToDo=string.Empty;

	/// <summary>
	/// Runs the action named in ActionToDo, if any, and then closes the ad dialog and rectangle ad
	/// and turns input back on; OnCancelClicked does the same cleanup without the action.
	/// </summary>
	private void OnOKClicked()
	{
		if (ActionToDo == "Action_Btn_GP_Replay") 
		{
			__Action_Btn_GP_Replay();
		}
		else if (ActionToDo == "Action_Btn_LC_Reply") 
		{
			__Action_Btn_LC_Reply();
		}
		else if (ActionToDo == "Action_Btn_LF_Reply") 
		{
			__Action_Btn_LF_Reply();
		}
		AISAdsScreen.Instance.ShowDialog(false);
		AISAdsScreen.Instance.gameObject.SetActive(false);
		AISAndroidNativeBridge.Instance.HideRectAds(true);
		InputX.enabled = true;
	}
	private void OnCancelClicked()
	{
		AISAdsScreen.Instance.gameObject.SetActive(false);
		AISAndroidNativeBridge.Instance.HideRectAds(true);
		InputX.enabled = true;
	}
	private void Action_Btn_GP_Replay()
	{
			__Action_Btn_GP_Replay();
	}

	/// <summary>
	/// Restarts the current level from the pause popup: closes the popup, resets the bike pose and
	/// star counter, and reactivates every collected star in loaded_level.
	/// </summary>
	private void __Action_Btn_GP_Replay()
	{
		Screen_No=4;
		sound.Play_Other_Button_Sound();
		bikestate = true;
		StartCoroutine(_Popup_Animation(Game_Paused_popup,false));
		StartCoroutine(_Reset_bike_and_maincam());
		_Reset_Star(loaded_level.transform);
		bikecontroller[Selected_bike].Frontwheel.GetComponent<Rigidbody>().isKinematic = false;
		bikecontroller[Selected_bike].Rearwheel.GetComponent<Rigidbody>().isKinematic = false;
	}

	/// <summary>
	/// Unpauses the bike and closes the popup; the pose is untouched, unlike replay.
	/// </summary>
	private void Action_Btn_GP_Resume()
	{
		Screen_No=4;
		sound.Play_Other_Button_Sound();
		bikecontroller[Selected_bike].Pausebike (false);
		StartCoroutine(_Popup_Animation(Game_Paused_popup,false));
		bikestate = true;
	}

	/// <summary>
	/// Closes the pause popup at once without animation and returns to level selection.
	/// </summary>
	private void Action_Btn_GP_Level()
	{
		sound.Play_Other_Button_Sound();
		_Reset_popup(Game_Paused_popup);
		_Goto_LevelScreen();
		bikecontroller[Selected_bike].Frontwheel.GetComponent<Rigidbody>().isKinematic = false;
		bikecontroller[Selected_bike].Rearwheel.GetComponent<Rigidbody>().isKinematic = false;
	}

	/// <summary>
	/// Same toggle as Action_Btn_Sound, shared through toogle_sound and the same button material.
	/// </summary>
	private void Action_Btn_GP_Soundonoff()
	{
		if (toogle_sound)
		{
			sound.Play_Other_Button_Sound();
			mat_soundbtn.mainTexture = tex_soundon;
			AudioListener.volume = 1f;
			toogle_sound = false;
			PlayerPrefsX.SetInt("Sound_status",1);
		}
		else
		{
			mat_soundbtn.mainTexture = tex_soundoff;
			AudioListener.volume = 0f;
			toogle_sound = true;
			PlayerPrefsX.SetInt("Sound_status",0);
		}
	}
	#endregion


	#region Help popup

	public Transform Helpscreen;
	/// <summary>
	/// Help is opened from the pause popup, so closing it sets Screen_No back to 5 and Escape then
	/// resumes play.
	/// </summary>
	private void Action_Btn_GP_Help()
	{
		Screen_No=6;
		sound.Play_Other_Button_Sound();
		StartCoroutine(_Popup_Animation(Helpscreen,true));
	}

	private void Action_Btn_Help_Close()
	{
		Screen_No=5;
		sound.Play_Other_Button_Sound();
		StartCoroutine(_Popup_Animation(Helpscreen,false));
	}

	#endregion


	#region level complete popup
	public ParticleSystem[] ps_stars;

	/// <summary>
	/// The stars collected in this run are added to both totals, which the setters save and show.
	/// Then this theme's progress may be unlocked, and the star rating for this run comes from
	/// StarSystem for display.
	/// </summary>
	public void _Display_levelCompletpopup()
	{
		Screen_No=8;
		totalstars += BikeController.starcount;
		stars = totalstars;
		total_facebook_star += BikeController.starcount;
		fbstar = total_facebook_star;
		StartCoroutine(_Popup_Animation(Level_Completed_popup,true));
		bikestate = false;
		Update_Level_Buttons();
		StartCoroutine(_display_lc_stars(StarSystem.Instance.Calculate_Stars(Selected_Theme,Selected_Level,BikeController.starcount)));
		// The interstitial ad load is delayed 1 s, after the popup has started opening.
		Invoke("_Level_completeadd",1f);
	}
	private void _Level_completeadd()
	{
		AISAdManager.LoadGoogleInterstisialDelay();
	}
	private void Action_Btn_LC_NextLevel()
	{
			InputX.enabled = false;
			sound.Play_Other_Button_Sound();
			StartCoroutine(Load_next_level());
	}

	/// <summary>
	/// Replaces the level with the next one behind the same timed loading screen, plus a 1 s hold
	/// at "100%". On level 9 the index does not grow, so that level is loaded again.
	/// </summary>
	private IEnumerator Load_next_level()
	{
		obj_LoadingScreen.SetActive(true);
		Unload_level();
		if(Selected_Level<=8)
			Selected_Level+=1;
		Load_Level(Selected_Level);
		float tempf = 0f;
		mat_loading_bg.color = color_strat_lbg;
		txt_load_indicator.text = "0%";
		while (tempf<1f) {
			tempf += Time.deltaTime*0.5f;
			color_end_lbg.a = tempf;
			mat_loading_bg.color = color_end_lbg;
			yield return null;
		}
		tempf = 0f;
		while (tempf<0.99f) {
			tempf += Time.deltaTime * 0.5f;
			txt_load_indicator.text = (tempf*100f).ToString("f0")+"%";
			yield return null;
		}
		txt_load_indicator.text = "100%";
		yield return new WaitForSeconds (1f);
		obj_LoadingScreen.SetActive(false);
		// Reuses the complete-popup replay path to close the popup and reset the bike, stars and
		// camera for the new level.
		__Action_Btn_LC_Reply();
		bikestate = true;
		if (Selected_Level <= 8)
		{
			obj_Btn_LC_NextLevel.collider.enabled = true;
			obj_Btn_LC_NextLevel.transform.GetChild(0).renderer.material.color = color_btn_1;
		}
		else
		{
			obj_Btn_LC_NextLevel.collider.enabled = false;
			obj_Btn_LC_NextLevel.transform.GetChild(0).renderer.material.color = color_btn_2;
		}
	}

	private void Action_Btn_LC_Level()
	{
		sound.Play_Other_Button_Sound();
		_Reset_popup(Level_Completed_popup);
		_Goto_LevelScreen();
		// Restores SpeedToBeRotate to 4.5, the value _Reset_bike_and_maincam also sets.
		bikecontroller[Selected_bike].SpeedToBeRotate = 4.5f;
	}

	private void Action_Btn_LC_Reply()
	{
			__Action_Btn_LC_Reply();
	}

	/// <summary>
	/// Replays the just-finished level: closes the complete popup and resets the bike, star counter
	/// and camera, and reactivates all stars in loaded_level.
	/// </summary>
	private void __Action_Btn_LC_Reply()
	{
		Screen_No=4;
		sound.Play_Other_Button_Sound();
		bikestate = true;
		StartCoroutine(_Popup_Animation(Level_Completed_popup,false));
		StartCoroutine(_Reset_bike_and_maincam());
		_Reset_Star(loaded_level.transform);
	}
	#endregion

	#region level failed popup
	/// <summary>
	/// Failed runs also keep the stars collected so far. The chase bike is hidden and input stays
	/// off until the failed popup, shown 1.5 s later, finishes opening.
	/// </summary>
	public void _Display_levelfailedpopup()
	{
		Screen_No=7;
		totalstars += BikeController.starcount;
		stars = totalstars;
		total_facebook_star += BikeController.starcount;
		fbstar = total_facebook_star;
		bikecontroller[Selected_bike].Enable_Fake_Tiers ();
		InputX.enabled = false;
		lerpbikes[Selected_bike].SetActive(false);
		bikestate = false;
		Invoke("_delay_failed_popup",1.5f);
	}

	private void _delay_failed_popup()
	{
		StartCoroutine(_Popup_Animation(Level_Failed_popup,true));
	}

	private void Action_Btn_LF_Level()
	{
		sound.Play_Other_Button_Sound();
		_Reset_popup(Level_Failed_popup);
		_Goto_LevelScreen();
		bikecontroller[Selected_bike].SpeedToBeRotate = 4.5f;
		bikecontroller[Selected_bike].Disable_Fake_Tiers ();
	}
	
	private void Action_Btn_LF_Reply()
	{
			__Action_Btn_LF_Reply();
	}

	/// <summary>
	/// Restart after a failure: shows the chase bike again, removes the fake tyres and resets the
	/// bike and stars as the other replays do.
	/// </summary>
	private void __Action_Btn_LF_Reply()
	{
		Screen_No=4;
		sound.Play_Other_Button_Sound();
		lerpbikes[Selected_bike].SetActive(true);
		bikestate = true;
		StartCoroutine(_Popup_Animation(Level_Failed_popup,false));
		StartCoroutine(_Reset_bike_and_maincam());
		_Reset_Star(loaded_level.transform);
		bikecontroller[Selected_bike].Disable_Fake_Tiers ();
	}
	#endregion

	private void Enable_Input()
	{
		InputX.enabled = true;
	}
	#endregion

	#region NetWork Connectivity
	/// <summary>
	/// Shares the current Facebook star total, logging in first when needed.
	/// </summary>
	private void Action_Btn_Facebook()
	{
		sound.Play_Other_Button_Sound();
		placefeed();
	}
	private void Action_Btn_Lc_Logout()
	{
		sound.Play_Other_Button_Sound();
		FB.Logout();
		logoutButton.SetActive(false);
		lclogoutbutton.SetActive(false);
		AISHud.Instance.HideProcessingWithSuccess("Logged out");
	}

	public GameObject logoutButton;
	public GameObject lclogoutbutton;
	private void Action_Btn_Logout()
	{
		sound.Play_Other_Button_Sound();
		FB.Logout();
		logoutButton.SetActive(false);
		lclogoutbutton.SetActive(false);
		AISHud.Instance.HideProcessingWithSuccess("Logged out");
	}

	private void Action_Btn_LC_Facebook()
	{
		sound.Play_Other_Button_Sound();
		placefeed();
	}

	private string link_share()
	{
		return "https://play.google.com/store/apps/details?id=com.melvofen.kids.toddlers.bike.hill.racing";
	}

	/// <summary>
	/// When logged in, shows both logout buttons and posts the feed with the star total straight
	/// away. Otherwise it starts a login, and loginCallback posts once it succeeds. The result of
	/// the post arrives in posted.
	/// </summary>
	private void placefeed()
	{
		if (FB.IsLoggedIn) 
		{
			logoutButton.SetActive(FB.IsLoggedIn);
			lclogoutbutton.SetActive(FB.IsLoggedIn);
			FB.Feed(
				string.Empty,
				link_share(),
				"MotorBike Hill Racing",
				"My Collected Stars: "+total_facebook_star,
				"A game for Kids from MELVOFEN",
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				null,
				posted 
				);
		}
		else
		{
			FB.Login(string.Empty, loginCallback);
		}
		print("Before feed:"+FB.IsLoggedIn);
	}
	
	private	void OnInitComplete()
	{
		logoutButton.SetActive(FB.IsLoggedIn);
		lclogoutbutton.SetActive(FB.IsLoggedIn);
	}
	
	/// <summary>
	/// Refreshes the logout buttons from the login state. It posts the feed only if the login
	/// succeeded, and otherwise shows "Failed" on the HUD.
	/// </summary>
	private void loginCallback(FBResult result)
	{
		logoutButton.SetActive(FB.IsLoggedIn);
		lclogoutbutton.SetActive(FB.IsLoggedIn);
		if (result.Text != null) {
			Debug.Log("******** text callback event=" + result.Text);
		}

		if (result.Error != null) {
			Debug.Log("********error callback event=" + result.Error);
		}
		
		if (FB.IsLoggedIn) 
		{
			FB.Feed(
				string.Empty,
				link_share(),
				"MotorBike Hill Racing",
				"My Collected Stars: "+total_facebook_star,
				"A game for Kids from MELVOFEN",
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				null,
				posted 
				);
		}
		else
		{
			AISHud.Instance.HideProcessingWithError("Failed");		}
	}
	
	/// <summary>
	/// Treats a response text containing "id" as a successful post and one containing "cancelled",
	/// in any case, as a cancel; any other text counts as a failure. With no text, the HUD is left
	/// unchanged.
	/// </summary>
	private void posted(FBResult result)
	{
		
		if (result.Text != null) {
			Debug.Log("******** text post event=" + result.Text);
		}
		
		if (result.Error!=null) {
			Debug.Log("********error post event=" + result.Error);
		}

		if (result.Text != null) {
			if (result.Text.Contains("id")) {
				AISHud.Instance.HideProcessingWithSuccess("Done");
				logoutButton.SetActive(FB.IsLoggedIn);
				lclogoutbutton.SetActive(FB.IsLoggedIn);
			} else if (result.Text.ToLower().Contains("cancelled")) {
				AISHud.Instance.HideProcessingWithError("Cancelled");
				logoutButton.SetActive(FB.IsLoggedIn);
				lclogoutbutton.SetActive(FB.IsLoggedIn);
			} else {
				AISHud.Instance.HideProcessingWithError("Failed");
				logoutButton.SetActive(FB.IsLoggedIn);
				lclogoutbutton.SetActive(FB.IsLoggedIn);
			}
		}
	}

	#endregion

	private bool isSimilar(Vector3 v1,Vector3 v2,float maxError)
	{
		Vector3 temp = v1 - v2;
		// |dx| + |dy|, the Manhattan distance in X and Y only. Z is ignored, so camera targets that
		// differ only in depth count as reached at once.
		float error = (temp.x< 0 ? -temp.x : temp.x) + (temp.y < 0 ? -temp.y : temp.y);
		if (error < maxError)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Moves the camera 8 × deltaTime of the remaining gap each frame, about 13% at 60 fps, until
	/// it is within 0.03 by isSimilar. When checkinput is true, input is off for the whole glide.
	/// Callers that pass false manage input themselves.
	/// </summary>
	private IEnumerator Camera_lerp(Vector3 targetpos , bool checkinput = true)
	{
		if(checkinput)
			InputX.enabled = false;
		while (!isSimilar(cam_trans.localPosition,targetpos,0.03f))
		{
			cam_trans.localPosition = Vector3.Lerp(cam_trans.localPosition,targetpos,Time.deltaTime*8f);
			yield return 0;
		}
		if(checkinput)
			InputX.enabled = true;
	}
	/// <summary>
	/// Opening enables the popup and scales it to full size over 0.5 s with input off, then turns
	/// on popup_collider and input. Closing scales it to zero and then hides both. Callers start it
	/// as a coroutine, so Screen_No changes before the animation ends.
	/// </summary>
	public IEnumerator _Popup_Animation(Transform trans , bool flag)
	{
		if (flag)
		{
			trans.gameObject.SetActive(true);
			Animation2D.DoAnimate(trans,Vector3.one,Animation2D.AnimationMode.scaling,false,0f,animcurvepopup,0.5f,Vector3.one);
			InputX.enabled = false;
			yield return new WaitForSeconds(0.5f);
			popup_collider.SetActive(true);
			InputX.enabled = true;
		}
		else
		{
			InputX.enabled = false;
			Animation2D.DoAnimate(trans,Vector3.zero,Animation2D.AnimationMode.scaling,false,0f,animcurvepopup,0.5f,Vector3.one);
			yield return new WaitForSeconds(0.5f);
			popup_collider.SetActive(false);
			trans.gameObject.SetActive(false);
			InputX.enabled = true;
		}
	}
	/// <summary>
	/// Same timing as _Popup_Animation but toggles a caller-supplied background object instead of
	/// popup_collider.
	/// </summary>
	public IEnumerator _Common_Popup_Anim(GameObject trans,GameObject Transparentbg , bool flag)
	{
		if (flag)
		{
			trans.SetActive(true);
			Animation2D.DoAnimate(trans.transform,Vector3.one,Animation2D.AnimationMode.scaling,false,0f,animcurvepopup,0.5f,Vector3.one);
			InputX.enabled = false;
			yield return new WaitForSeconds(0.5f);
			Transparentbg.SetActive(true);
			InputX.enabled = true;
		}
		else
		{
			InputX.enabled = false;
			Animation2D.DoAnimate(trans.transform,Vector3.zero,Animation2D.AnimationMode.scaling,false,0f,animcurvepopup,0.5f,Vector3.one);
			yield return new WaitForSeconds(0.5f);
			Transparentbg.SetActive(false);
			trans.SetActive(false);
			InputX.enabled = true;
		}
	}
	/// <summary>
	/// Hides a popup at once and leaves it at zero scale, the state _Popup_Animation opens from.
	/// </summary>
	private void _Reset_popup(Transform trans)
	{
		trans.localScale = Vector3.zero;
		popup_collider.SetActive(false);
		trans.gameObject.SetActive(false);
	}
	/// <summary>
	/// Tears down a running level and shows level selection. The buttons are refreshed from this
	/// theme's saved progress, and the bike, wheels and chase bike are returned to their rest pose.
	/// The bike is made kinematic, the gameplay camera and theme background are switched off, and
	/// the level instance is destroyed 0.5 s later.
	/// </summary>
	private void _Goto_LevelScreen()
	{
		GoogleAnalytics.instance.Add (new GALevel ("Level Selection Screen"));
		sound.Stop_level_bg();
		AISMoreBtn.transform.localPosition = pos_morebtn_in;
		switch (Selected_Theme) {
		case 0:
		{
			Unlock_level_Buttons(l1);
			break;
		}
		case 1:
		{
			Unlock_level_Buttons(l2);
			break;
		}
		case 2:
		{
			Unlock_level_Buttons(l3);
			break;
		}
		case 3:
		{
			Unlock_level_Buttons(l4);
			break;
		}
		default:
		{
			
			break;
		}
		}
		// Input is restored by the 1.2 s Invoke below, since the camera glide is started with
		// input checking off.
		InputX.enabled = false;
		Screen_No= 3;
		StartCoroutine(Camera_lerp(Levelsel_cam_pos.localPosition,false));
		_Animate_Level_Butttons();
		Invoke("Enable_Input",1.2f);
		bikes[Selected_bike].SetActive(false);
		lerpbikes[Selected_bike].SetActive(false);
		bikes[Selected_bike].transform.localPosition = Vector3.zero;
		bikes[Selected_bike].transform.localEulerAngles = Vector3.zero;
		bikecontroller[Selected_bike].Frontwheel.transform.localEulerAngles = new Vector3(90,0,0);
		bikecontroller[Selected_bike].Rearwheel.transform.localEulerAngles = new Vector3(90,0,0);
		lerpbike[Selected_bike].Reset_Angle();
		bikecontroller[Selected_bike].is_gameover = false;
		bikecontroller[Selected_bike].GetComponent<Rigidbody>().isKinematic = true;
		maincam.SetActive(false);
		Themebg[Selected_Theme].SetActive(false);
		maincam.transform.localPosition = new Vector3(400,0,-25);
		Invoke("Unload_level",0.5f);
		AISAdManager.LoadGoogleInterstisialDelay();
	}
	/// <summary>
	/// The pose, star counter and camera position are reset at once. Physics is re-enabled only 0.5
	/// s later, so the bike starts from the reset pose rather than mid-fall.
	/// </summary>
	private IEnumerator _Reset_bike_and_maincam()
	{
		BikeController.starcount = 0;
		bikecontroller[Selected_bike].txt_star.text = "0";
		bikes[Selected_bike].transform.localPosition = Vector3.zero;
		bikes[Selected_bike].transform.localEulerAngles = Vector3.zero;
		bikecontroller[Selected_bike].Frontwheel.transform.localEulerAngles = new Vector3(90,0,0);
		bikecontroller[Selected_bike].Rearwheel.transform.localEulerAngles = new Vector3(90,0,0);
		lerpbike[Selected_bike].Reset_Angle();
		maincam.transform.localPosition = new Vector3(400,0,-25);
		yield return new WaitForSeconds(0.5f);
		bikecontroller[Selected_bike].GetComponent<Rigidbody>().isKinematic = false;
		bikecontroller[Selected_bike].is_gameover = false;
		bikecontroller[Selected_bike].SpeedToBeRotate = 4.5f;
	}
	/// <summary>
	/// Looks for a direct child named "Coins" in the level; the last match wins and one must exist.
	/// Every child of it whose tag contains "_Star" is reactivated, so stars collected in the
	/// previous attempt reappear.
	/// </summary>
	private void _Reset_Star(Transform selected_level)
	{
		int tempi = selected_level.childCount;
		Transform stars = null;
		for (int i = 0; i<tempi;i++) {
			if(selected_level.GetChild(i).name == "Coins")
			{
				stars = selected_level.GetChild(i);
			}
		}
		for (int i = 0; i<stars.childCount;i++) {
			if(stars.GetChild(i).tag.Contains("_Star"))
			{
				stars.GetChild(i).gameObject.SetActive(true);
			}
		}
	}
	/// <summary>
	/// For the selected theme, enables buttons 0 to unlockupto and dims and disables the rest.
	/// Unlocked buttons light as many of their three stars as the level's best star count. For
	/// example, with unlockupto 2 and level 1's best at 2 stars, buttons 0–2 work, button 1 shows
	/// two lit stars, and buttons 3–9 are dim with all stars off.
	/// </summary>
	private void Unlock_level_Buttons(int unlockupto)
	{
		int unlockindex = 0;
		for (int i = 0; i <= 9; i++) {
			unlockindex = StarSystem.Instance.Theme[Selected_Theme].level[i].higest_star;
			if(i<= unlockupto)
			{
				level_buttons[i].gameObject.collider.enabled = true;
				level_buttons[i].GetChild(0).gameObject.renderer.material.color = color_btn_1;
				for(int j = 0;j<=2;j++)
				{
					if( j < unlockindex)
						level_buttons[i].GetChild(1).GetChild(j).renderer.material = mat_star2on;
					else
						level_buttons[i].GetChild(1).GetChild(j).renderer.material = mat_star1off;
				}
			}
			else
			{
				level_buttons[i].gameObject.collider.enabled = false;
				level_buttons[i].GetChild(0).gameObject.renderer.material.color = color_btn_2;
				for(int j = 0;j<=2;j++)
				{
					level_buttons[i].GetChild(1).GetChild(j).renderer.material = mat_star1off;
				}
			}
		}
	}
	/// <summary>
	/// Unlocks the next level only when the finished level is at or above the highest unlocked one.
	/// With l1 = 0, finishing level 0 gives -1 &lt; 0, so l1 becomes 1; finishing level 0 again
	/// gives 0 &lt; 0, so nothing changes. Values stop at 9, because the increment needs 8 or less.
	/// </summary>
	private void Update_Level_Buttons()
	{
		switch (Selected_Theme) {
		case 0:
		{
			if(l1 <=8)
				if(l1 - 1 < Selected_Level)
					{
						l1 += 1; 
						PlayerPrefsX.SetInt("l1",l1);
					}
			break;
		}
		case 1:
		{
			if(l2 <=8)
				if(l2 - 1 < Selected_Level)
					{
					l2 += 1; 
						PlayerPrefsX.SetInt("l2",l2);
					}
			break;
		}
		case 2:
		{
			if(l3 <=8)
				if(l3 - 1 < Selected_Level)
					{
					l3 += 1;
						PlayerPrefsX.SetInt("l3",l3);
					}
			break;
		}
		case 3:
		{
			if(l4 <=8)
				if(l4 - 1 < Selected_Level)
					{
					l4 += 1;
						PlayerPrefsX.SetInt("l4",l4);
					}
			break;
		}
		default:
		{
			break;
		}
		}
		// Saved for every theme index, even when nothing changed.
		PlayerPrefsX.Save();
	}

	#region Level Complete Popup

	public TextMesh txt_load_indicator;
	public GameObject obj_Btn_LC_NextLevel;

	public Transform lc_stars;
	public Material mat_staron;
	public Material mat_staroff;
	/// <summary>
	/// Shows all three stars off, waits 1 s, then reveals them one at a time every 0.5 s. For
	/// example, stars = 2 lights the first two with their particle bursts and leaves the third off.
	/// </summary>
	private IEnumerator _display_lc_stars(int stars)
	{
		for (int i = 0;i<=2;i++) {
			lc_stars.GetChild(i).renderer.material = mat_staroff;
		}
		yield return new WaitForSeconds(1f);
		for (int i = 0;i<=2;i++) {
			if (i < stars)
			{
				ps_stars[i].Play();
				lc_stars.GetChild(i).renderer.material = mat_staron;
			}
			else
				lc_stars.GetChild(i).renderer.material = mat_staroff;
			yield return new WaitForSeconds(0.5f);
		}
	}
	#endregion

	#region Update Theme Bike

	/// <summary>
	/// Only indexes 1–3 are checked, so bike 0 and theme 0 keep whatever lock state the scene sets.
	/// A saved "BikeN" or "ThemeN" key of any value hides that lock; both lock arrays need at least
	/// four entries.
	/// </summary>
	private void _Restore_Bike_Theme()
	{
		string tempstr;
		for (int i = 1; i <=3 ;i++) {
			tempstr = "Bike"+i.ToString();
			if(PlayerPrefs.HasKey(tempstr))
			{
				Btn_Choose_Bike_Lock[i].SetActive(false);
			}
		}
		for (int i = 1; i <=3 ;i++) {
			tempstr = "Theme"+i.ToString();
			if(PlayerPrefs.HasKey(tempstr))
			{
				Btn_Choose_Theme_Lock[i].SetActive(false);
			}
		}
	}
	/// <summary>
	/// Applies the saved sound choice: 0 mutes and anything else unmutes. With no saved key, the
	/// sound-on defaults from Start remain.
	/// </summary>
	void _update_SoundStatus()
	{
		int temp_int;
		if (PlayerPrefs.HasKey("Sound_status"))
		{
			if(PlayerPrefsX.GetInt("Sound_status",out temp_int))
			{
				if(temp_int == 0)
				{
					mat_soundbtn.mainTexture = tex_soundoff;
					AudioListener.volume = 0f;
					toogle_sound = true;
				}
				else
				{
					mat_soundbtn.mainTexture = tex_soundon;
					AudioListener.volume = 1f;
					toogle_sound = false;
				}
			}
		}
	}
	#endregion
}
