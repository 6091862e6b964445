using UnityEngine;
using Example;
using Xunit;

namespace Tests
{
	/// <summary>The component scripts, in the running game.</summary>
	public class ComponentTests
	{
		[Fact]
		public void DrawnBikeFollowsThePhysicalOneAndResetsWithIt()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				Transform bike = Scene.Find("Bike0").transform, drawn = Scene.Find("LerpBike0").transform;
				play.Do("velocity 5", "wait 1");
				Assert.Equal(5.1f, bike.position.x, 2);
				// The drawn bike is only held to a band around the physical one, not to its exact
				// position.
				Assert.InRange(drawn.position.x, 4.9f, 5.1f);
				play.Do("tilt 0.6", "wait 0.5");
				// eulerAngles are read in 0 to 360, so a turn below zero shows up here as 270 to
				// 290 rather than as a negative angle.
				Assert.InRange(bike.eulerAngles.z, 270f, 290f);
				Assert.InRange(drawn.eulerAngles.z, 270f, 300f);
				play.Do("tap Action_Btn_Pause", "wait 0.6");
				// Snapshot taken once the pause has settled; while paused, the values must stay
				// exactly the same.
				Vector3 position = bike.position, angles = bike.eulerAngles;
				play.Do("wait 0.5");
				Assert.Equal(position, bike.position);
				Assert.Equal(angles, bike.eulerAngles);
				play.Do("tap Action_Btn_GP_Replay");
				Assert.Equal(Vector3.zero, drawn.localPosition);
				Assert.Equal(new Vector3(90f, 0f, 0f), Scene.Find("LerpBike0_Front").transform.localEulerAngles);
			}
		}

		[Fact]
		public void GameplayCameraEasesTowardItsTargetKeepingItsDepth()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				Transform camera = Scene.Find("GameCamera").transform;
				// The bike is moved directly. After 0.1 s the camera must lie strictly between 0
				// and 10, which shows it eases rather than snaps. Its z stays at -25.
				Scene.Find("Bike0").transform.position = new Vector3(10f, 2f, 0f);
				play.Do("wait 0.1");
				Assert.InRange(camera.position.x, 0.1f, 9.9f);
				play.Do("wait 1");
				Assert.Equal(10f, camera.position.x, 2);
				Assert.Equal(2f, camera.position.y, 2);
				Assert.Equal(-25f, camera.position.z);
			}
		}

		[Fact]
		public void CarouselWheelsSpinOnlyWhileSeen()
		{
			using (Play play = new Play())
			{
				Rotate_Wheels seen = Play.Get<Rotate_Wheels>("View0_Wheel0");
				// Wheels start disabled. Play enables only those of the view on show, so view 3's
				// wheels keep angle 0.
				Assert.False(seen.enabled);
				play.Do("tap Action_Btn_Play");
				Assert.True(seen.enabled);
				Assert.False(Play.Get<Rotate_Wheels>("View3_Wheel0").enabled);
				play.Do("tap Action_Btn_Bike_Next", "wait 0.5");
				Assert.NotEqual(0f, Scene.Find("View0_Wheel0").transform.localEulerAngles.z);
				Assert.Equal(0f, Scene.Find("View3_Wheel0").transform.localEulerAngles.z);
			}
		}

		[Fact]
		public void TitleImageFollowsTheLanguagePickedAtAnyTime()
		{
			using (Play play = new Play())
			{
				GameObject english = Scene.Find("Title_English"), other = Scene.Find("Title_Other");
				play.Do("language French", "wait 6");
				Assert.True(other.activeSelf && !english.activeSelf);
				Assert.Equal("title_french", Play.Get<MyLanguage>("Action_Btn_Title").Title_image.mainTexture.name);
				play.Do("language German");
				Assert.Equal("title_german", Play.Get<MyLanguage>("Action_Btn_Title").Title_image.mainTexture.name);
				play.Do("language English");
				Assert.True(english.activeSelf && !other.activeSelf);
			}
		}

		[Fact]
		public void LoadedLevelHidesItsGrass()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0);
				Assert.False(Scene.Find("_grass").activeSelf);
				Assert.True(Scene.Find("Coins").activeSelf && Scene.Find("Flag").activeSelf);
			}
		}

		[Fact]
		public void CameraFollowsItsTargetAtDistanceAndHeight()
		{
			using (Play play = new Play())
			{
				Transform camera = Scene.Find("FollowCamera").transform;
				Scene.Find("Bike0").transform.position = new Vector3(5f, 3f, 0f);
				play.Do("wait 0.02");
				// x and z follow at once: z is 10 behind the bike, which sits at z 0. Height eases
				// and reaches 8 only after a few seconds.
				Assert.Equal(5f, camera.position.x, 3);
				Assert.Equal(-10f, camera.position.z, 3);
				Assert.InRange(camera.position.y, 5.01f, 7.9f);
				play.Do("wait 4");
				Assert.Equal(8f, camera.position.y, 1);
				Assert.True(camera.eulerAngles.x > 0f);
			}
		}

		[Fact]
		public void LegacyEmitterStopsAfterItsDelay()
		{
			using (Play play = new Play())
			{
				play.ToLevel(0, "0.04");
				Assert.True(Play.Get<ParticleEmitter>("Emitter").emit);
				play.Do("wait 0.1");
				Assert.False(Play.Get<ParticleEmitter>("Emitter").emit);
			}
		}
	}
}
