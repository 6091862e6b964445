/*
 * Plays menu and theme music, the bike engine loop and one-shot effects. Update ties engine pitch
 * to BikeController.speed while UI_Script.isplayed is set. Play_level_bg and Stop_level_bg switch
 * between menu music and a theme track with the engine.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	public AudioClip btn_click;
	public AudioClip btn_other_click;

	public AudioClip[] clip_Theme;
	public AudioClip[] clip_Bikes;
	public AudioClip clip_coin;
	public AudioClip clip_level_complete;
	public AudioClip clip_level_failed;

	public AudioSource mainbg;
	public AudioSource Themebg;
	public AudioSource bikeAudio;
	public AudioSource main_title_sfx;

	// Use this for initialization
	void Start () {

		mainbg.Play();
	}
	
	// Update is called once per frame
	void Update () {

		if (UI_Script.isplayed) {

			// Pitch is speed / 4, clamped from 1.0. Speed 2 still gives 1.0. Speed 6 gives 1.5,
			// capped to 1.4 for other bikes. Speed 10 gives 2.5, capped to 1.8 or 1.4.
			float pitch_factor=BikeController.speed/4.0f;
			
			if(UI_Script.Selected_bike == 0 || UI_Script.Selected_bike == 2)
			{
				bikeAudio.pitch = Mathf.Clamp(pitch_factor,1.0f,1.8f);
			}
			else
			{
				bikeAudio.pitch = Mathf.Clamp(pitch_factor,1.0f,1.4f);
			}
		}

	}

	public void Select_Bike_sound(int i)
	{
		// i must be a valid index into clip_Bikes.
		bikeAudio.clip = clip_Bikes [i];
		bikeAudio.Play();
	}

	public void Play_Title_Sound()
	{
		if (!main_title_sfx.isPlaying) {
			
			main_title_sfx.Play();
		}
	}

	public void Play_level_bg(int selected_theme,int selected_bike)
	{
		mainbg.Stop ();
		Themebg.clip = clip_Theme [selected_theme];
		Themebg.Play();

		bikeAudio.clip = clip_Bikes [selected_bike];
		bikeAudio.Play();

	}

	public void Stop_level_bg()
	{
		mainbg.Play ();
		Themebg.Stop();

		bikeAudio.Stop();
	}

	public void stop_bike_sound()
	{
		bikeAudio.Stop();
	}

	public void play_bike_sound()
	{
		bikeAudio.Play();
	}

	public void Play_Button_sound()
	{
		// PlayOneShot on the component's own AudioSource lets short effects overlap without
		// cutting the music or engine sources.
		this.audio.PlayOneShot (btn_click);
	}

	public void Play_Other_Button_Sound()
	{
		
		this.audio.PlayOneShot(btn_other_click);
		
	}

	public void play_Starsound()
	{
		this.audio.PlayOneShot(clip_coin);

	}

	public void play_Level_complete_sound()
	{
		this.audio.PlayOneShot (clip_level_complete);
	}
	
	public void play_Level_Fail_sound()
	{
		this.audio.PlayOneShot (clip_level_failed);
	}

}
