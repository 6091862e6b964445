// The host's part, continued: the play world (bikes, drawn bikes, cameras, effects, backdrops),
// the star table and the 40 level prefabs that Resources serves, then the scene is loaded.
using AIS;
using UnityEngine;

namespace Example
{
	public partial class Scene
	{
		void BuildWorld(TextMesh runStars)
		{
			// The game camera is hidden and set apart at x 400, with an orthographic size of 15.
			GameObject gameCamera = Make("GameCamera", null, 400f, 0f, -25f, false);
			Camera mainCam = gameCamera.AddComponent<Camera>();
			mainCam.orthographicSize = 15f;
			CameraFocus focus = gameCamera.AddComponent<CameraFocus>();
			ui.maincam = gameCamera;

			// One burst set per star tag, each with three systems. All four bikes get this same
			// array, so they share the bursts.
			BikeController.particles[] bursts = new BikeController.particles[4];
			for (int c = 0; c < 4; c++)
			{
				bursts[c] = new BikeController.particles { trans = new Transform[3], ps = new ParticleSystem[3] };
				for (int i = 0; i < 3; i++)
				{
					bursts[c].ps[i] = Particles("Burst_" + starTags[c] + i);
					bursts[c].trans[i] = bursts[c].ps[i].transform;
				}
			}
			ParticleSystem blast = Particles("Blast");
			// The single blast and the two accident tyres are shared by every bike.
			GameObject[] tyres = { Make("Tyre_Front", null, 0f, 0f, 0f, false), Make("Tyre_Rear", null, 0f, 0f, 0f, false) };

			ui.bikes = new GameObject[4];
			ui.bikecontroller = new BikeController[4];
			ui.lerpbikes = new GameObject[4];
			ui.lerpbike = new Lerp_Bike[4];
			ui.Themebg = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject bike = ui.bikes[i] = Make("Bike" + i, null, 0f, 0f, 0f, false);
				bike.AddComponent<Rigidbody>();
				BikeController control = ui.bikecontroller[i] = bike.AddComponent<BikeController>();
				control.sound = ui.sound;
				control.ui_script = ui;
				control.mainCam = mainCam;
				control.SpeedToBeRotate = 4.5f;
				control.txt_star = runStars;
				control.particle = bursts;
				control.trans_bike_blast = blast.transform;
				control.ps_bike_blast = blast;
				control.accident_tier = tyres;
				control.ps_bikesmoke = Particles("Bike" + i + "_Smoke", bike.transform);
				control.Frontwheel = Wheel("Bike" + i + "_Front", bike.transform, 1.2f, true).gameObject;
				control.Rearwheel = Wheel("Bike" + i + "_Rear", bike.transform, -1.2f, true).gameObject;

				GameObject drawn = ui.lerpbikes[i] = Make("LerpBike" + i, null, 0f, 0f, 0f, false);
				Lerp_Bike lerp = ui.lerpbike[i] = drawn.AddComponent<Lerp_Bike>();
				// dummytrans and mytrans pair by index: body, front wheel, rear wheel. The drawn
				// bike's wheels get no body or hinge.
				lerp.dummytrans = new[] { bike.transform, control.Frontwheel.transform, control.Rearwheel.transform };
				lerp.mytrans = new[] { drawn.transform, Wheel("LerpBike" + i + "_Front", drawn.transform, 1.2f, false),
					Wheel("LerpBike" + i + "_Rear", drawn.transform, -1.2f, false) };
				// Bike i and backdrop i share the loop, but the backdrop list is indexed by theme.
				// It sits at z 10, behind the play objects, and starts hidden.
				ui.Themebg[i] = Make("Backdrop" + i, null, 0f, 0f, 10f, false);
			}
			// The camera focus follows drawn bike 0, while the follow camera tracks physical bike
			// 0.
			focus.FocusTarget = ui.lerpbikes[0].transform;

			GameObject follow = Make("FollowCamera", null, 0f, 5f, -10f);
			follow.AddComponent<Camera>();
			follow.AddComponent<SmoothFollowCSharp>().target = ui.bikes[0].transform;

			StarSystem starSystem = Make("StarSystem", null, 0f, 0f).AddComponent<StarSystem>();
			starSystem.Theme = new StarSystem.Themes[4];
			for (int t = 0; t < 4; t++)
			{
				starSystem.Theme[t] = new StarSystem.Themes { level = new StarSystem.levels[10] };
				for (int l = 0; l < 10; l++)
				{
					// The star table and the prefab come from the same StarsIn, so totalstar
					// matches the stars placed. For example, "LevelData/Theme2/Level_7" holds 10
					// stars and its entry says 10.
					starSystem.Theme[t].level[l] = new StarSystem.levels { totalstar = StarsIn(l) };
					Resources.Register("LevelData/Theme" + t + "/Level_" + l, Level(t, l));
				}
			}

			Engine.Load();
			Engine.Frame();
		}

		// Wheels rest at 90 degrees on x; the physical ones have a body and a hinge.
		static Transform Wheel(string name, Transform bike, float x, bool physical)
		{
			// The wheel sits 0.5 below the bike's origin and 1.2 forward or back from it.
			GameObject wheel = Make(name, bike, x, -0.5f);
			wheel.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
			if (physical)
			{
				wheel.AddComponent<Rigidbody>();
				wheel.AddComponent<HingeJoint>();
			}
			return wheel.transform;
		}

		// Stars, a finish flag, an obstacle, grass that TempCheck hides and a legacy emitter.
		static GameObject Level(int theme, int level)
		{
			GameObject root = Make("Theme" + theme + "_Level" + level, null, 0f, 0f);
			root.AddComponent<TempCheck>();
			Transform coins = Make("Coins", root.transform, 0f, 0f).transform;
			for (int i = 0; i < StarsIn(level); i++)
			{
				// Stars start at x 5, every 3 units. Level 1's ten stars reach x 32, short of the
				// flag at 60. Tags cycle, so star 5 gets Purple_Star.
				GameObject star = Button("Star" + i, coins, 5f + 3f * i, 1f, 0f);
				star.tag = starTags[i % 4];
			}
			Button("Flag", root.transform, 60f, 0f, 0f).tag = "Flag";
			Button("_collider", root.transform, 30f, -1f, 0f);
			Make("_grass", root.transform, 0f, -2f);
			GameObject emitter = Make("Emitter", root.transform, 0f, 0f);
			emitter.AddComponent<ParticleEmitter>();
			emitter.AddComponent<StopEmittingAfterDelay>();
			return root;
		}
	}
}
