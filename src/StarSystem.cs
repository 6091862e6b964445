/*
 * Keeps star ratings for four themes of ten levels and saves them as JSON through PlayerPrefsX
 * under LevelStars. Start loads only the saved best ratings into Theme, keeping the totals set in
 * the inspector. Calculate_Stars rates a finished run, raises the best if it is beaten and saves
 * the whole array.
 */
using UnityEngine;
using AIS;
using Newtonsoft.Json;
using System;

public class StarSystem : MonoBehaviour {

	public static StarSystem Instance;

	public Themes[] Theme;

	private string LevelStarData;

	private int star;
	void Awake () {
		PlayerPrefsX.Init ();
		Instance = this;
	}

	void Start()
	{
		if (PlayerPrefs.HasKey("LevelStars") && PlayerPrefsX.GetString ("LevelStars", out LevelStarData)) {
			
			Themes[] deserialized = JsonConvert.DeserializeObject<Themes[]>(LevelStarData);
		    // The loops are fixed at 4 × 10, so Theme and the saved data each need at least that
		    // many entries.
		    for(int i = 0; i <= 3; i++ )
			{
				for(int j = 0; j <= 9; j++ )
				{
					Theme[i].level[j].higest_star = deserialized[i].level[j].higest_star;
				}
			}
			
		}
	}

	[Serializable]
	public class levels
	{
		public int totalstar;
		public int higest_star;
	}
	[Serializable]
	public class Themes
	{
		public levels[] level;
	}

	public int Calculate_Stars(int Theme_no, int Level_no, int taken_star)
	{
		int totalstar = Theme [Theme_no].level [Level_no].totalstar;
		int highest_star =Theme [Theme_no].level [Level_no].higest_star;

		float per = 0;
		// Integer division happens before the float store: 7 of 9 stars gives 700 / 9 = 77, which
		// rates 2 stars. totalstar must not be 0.
		per = (taken_star * 100) / totalstar;

		if (per >= 80)
			star = 3;
		else 
		if (per < 80 && per >= 60)
			star = 2;
		else if (per < 60 && per >= 30)
			star = 1;
		else
			star = 0;

		if (star > Theme [Theme_no].level [Level_no].higest_star) {
			Theme [Theme_no].level [Level_no].higest_star = star;
		}
		LevelStarData = JsonConvert.SerializeObject (Theme);
		PlayerPrefsX.SetString ("LevelStars", LevelStarData);
		PlayerPrefsX.Save ();

		return star;

	}

}
