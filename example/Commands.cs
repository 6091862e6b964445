// The host's part, continued: plays the scene from typed commands, one a line; each but `wait`
// runs one frame after it. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using AIS;
using UnityEngine;

namespace Example
{
	public partial class Scene
	{
		/// <summary>
		/// held is the finger kept down by `touch` until `release` and sent every frame; tap is a
		/// touch in its Ended phase that Frame sends once and then clears. Both can be present in
		/// the same frame.
		/// </summary>
		Touch? held, tap;

		/// <summary>
		/// The first space splits command from argument, so "tap  Action_Btn_Play" gives command
		/// "tap" and, after the trim, arg "Action_Btn_Play". A line with no space gets an empty
		/// arg. Each known command except `wait` falls through to one Frame at the end. `wait` and
		/// an unknown command return early, so an unknown line does not advance time.
		/// </summary>
		public void Run(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				return;
			int cut = line.IndexOf(' ');
			string command = cut < 0 ? line : line.Substring(0, cut), arg = cut < 0 ? "" : line.Substring(cut + 1).Trim();
			switch (command)
			{
				case "tap":
					GameObject target = Find(arg);
					// A missing target is given the point (-1, -1), so the screen bounds test
					// below rejects it with the same message as an object that is off screen. The
					// point is found through the UI camera, not the game camera.
					Vector3 p = target == null ? new Vector3(-1f, -1f, 0f) : ui.UI_Cam.WorldToScreenPoint(target.transform.position);
					if (p.x < 0f || p.x > Screen.width || p.y < 0f || p.y > Screen.height)
						Console.WriteLine(arg + " is not on screen");
					else
						tap = new Touch { position = new Vector2(p.x, p.y), phase = TouchPhase.Ended };
					break;
				case "touch":
					// The finger's x comes from the argument, and its y is fixed at 40 pixels.
					// Stationary keeps it out of ButtonXExtension, which acts only on Ended
					// touches, until `release` turns it into one.
					held = new Touch { position = new Vector2(Number(arg), 40f), phase = TouchPhase.Stationary };
					break;
				case "release":
					// The tap reuses the held position, so a touch-then-release ends where the
					// finger was. A release with nothing held only clears held and sends no tap.
					if (held != null)
						tap = new Touch { position = held.Value.position, phase = TouchPhase.Ended };
					held = null;
					break;
				case "tilt":
					// Only x is set, and the value stays until the next `tilt` because Frame never
					// resets acceleration.
					Input.acceleration = new Vector3(Number(arg), 0f, 0f);
					break;
				case "back":
					// Frame sets keyUp back to null after Engine.Frame, so the key is up for
					// exactly one frame.
					Input.keyUp = KeyCode.Escape;
					break;
				case "suspend":
				case "resume":
					// Every object found with a Transform is sent OnApplicationPause, with true
					// for `suspend` and false for `resume`.
					foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
						t.SendMessage("OnApplicationPause", command == "suspend");
					break;
				case "hit":
					GameObject bike = ui.bikes[UI_Script.Selected_bike], other = Find(arg);
					// Find prefers an active object, so this reports a problem only when the bike
					// is inactive or no object of that name is active.
					if (!bike.activeInHierarchy || other == null || !other.activeInHierarchy)
						Console.WriteLine("no bike in play, or no " + arg + " in play");
					else
						bike.GetComponent<BikeController>().SendMessage("OnTriggerEnter", other.collider);
					break;
				case "velocity":
					Rigidbody body = ui.bikes[UI_Script.Selected_bike].rigidbody;
					// Only the x speed is replaced; y and z are kept.
					body.velocity = new Vector3(Number(arg), body.velocity.y, body.velocity.z);
					break;
				case "ads":
					ui.ActionToDo = arg;
					AISAdsScreen.Instance.ShowDialog(true);
					break;
				case "language":
					// Enum.Parse ignores case, so "french" selects French. A name outside the enum
					// throws, and the exception leaves Run.
					AISLocalizationController.Instance.SelectLanguage((AISLocalizationController.Language)Enum.Parse(typeof(AISLocalizationController.Language), arg, true));
					break;
				case "wait":
					// The frame count is seconds divided by the frame time, rounded. If deltaTime
					// were 0.02, `wait 1` would run 50 frames. Zero or negative seconds run none.
					// The return skips the extra frame that other commands get.
					for (int i = (int)Math.Round(Number(arg) / Time.deltaTime); i > 0; i--)
						Frame();
					return;
				case "show":
					// Every object of exactly that name is printed, active or not, one line each;
					// no match prints nothing.
					foreach (GameObject g in Engine.All())
						if (g.name == arg)
							Console.WriteLine(Show(g));
					break;
				case "status":
					Console.WriteLine(Status());
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					return;
			}
			Frame();
		}

		/// <summary>
		/// Invariant culture means "1.5" parses the same whatever the machine's locale. Text that
		/// is not a number throws.
		/// </summary>
		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// One frame with the finger held, if any, and a touch that ends this frame, if any.
		void Frame()
		{
			// Touches must be set before Engine.Frame so the scripts see them this frame. Only
			// held survives into the next frame, because keyUp and tap are cleared afterwards.
			List<Touch> touches = new List<Touch>();
			if (held != null)
				touches.Add(held.Value);
			if (tap != null)
				touches.Add(tap.Value);
			Input.touches = touches.ToArray();
			Engine.Frame();
			Input.keyUp = null;
			tap = null;
		}

		/// <summary>The object of that name in the scene, active ones first.</summary>
		public static GameObject Find(string name)
		{
			GameObject found = null;
			// The first match is taken, and a later match replaces it only if active. The result
			// is the last active match, or the first match if none is active, or null if none
			// exists.
			foreach (GameObject g in Engine.All())
				if (g.name == name && (found == null || g.activeInHierarchy))
					found = g;
			return found;
		}

		public static string Show(GameObject g)
		{
			StringBuilder s = new StringBuilder();
			s.AppendFormat("{0} active {1} position {2} rotation {3} scale {4}", g.name, g.activeInHierarchy, g.transform.position, g.transform.eulerAngles, g.transform.localScale);
			// The else-if chain gives each component at most one segment, in the order
			// GetComponents returns them. Types not listed add nothing.
			foreach (Component c in g.GetComponents<Component>())
			{
				if (c is TextMesh)
					s.Append(" | text " + ((TextMesh)c).text);
				else if (c is Renderer)
				{
					Material m = ((Renderer)c).material;
					s.AppendFormat(" | material {0} alpha {1} texture {2}", m.name, m.color.a, m.mainTexture == null ? "none" : m.mainTexture.name);
				}
				else if (c is Collider)
					s.Append(" | collider " + (((Collider)c).enabled ? "on" : "off"));
				else if (c is Camera)
					s.Append(" | camera size " + ((Camera)c).orthographicSize);
				else if (c is AudioSource)
				{
					AudioSource a = (AudioSource)c;
					s.AppendFormat(" | clip {0} pitch {1} playing {2}", a.clip == null ? "none" : a.clip.name, a.pitch, a.isPlaying);
				}
				else if (c is ParticleSystem)
					s.AppendFormat(" | particles playing {0} max {1}", ((ParticleSystem)c).isPlaying, ((ParticleSystem)c).maxParticles);
				else if (c is ParticleEmitter)
					s.Append(" | emit " + ((ParticleEmitter)c).emit);
				else if (c is Rigidbody)
				{
					Rigidbody r = (Rigidbody)c;
					s.AppendFormat(" | kinematic {0} velocity {1} angular {2} centre {3} torque {4}", r.isKinematic, r.velocity, r.angularVelocity, r.centerOfMass, r.torque);
				}
				else if (c is HingeJoint)
				{
					HingeJoint h = (HingeJoint)c;
					s.AppendFormat(" | motor force {0} target {1} free {2} use {3}", h.motor.force, h.motor.targetVelocity, h.motor.freeSpin, h.useMotor);
				}
			}
			return s.ToString();
		}

		public static string Status()
		{
			// With the invariant culture, decimals print with '.', and {13:0.##} prints speed with
			// at most two decimals: 3.14159 gives "3.14" and 2 gives "2".
			return string.Format(CultureInfo.InvariantCulture,
				"screen {0} bike {1} theme {2} level {3} easy {4} playing {5} banked {6} shared {7} unlocked {8},{9},{10},{11} run {12} speed {13:0.##} input {14} volume {15}",
				UI_Script.Screen_No, UI_Script.Selected_bike, UI_Script.Selected_Theme, UI_Script.Selected_Level, UI_Script.easyMode,
				UI_Script.isplayed, UI_Script.totalstars, UI_Script.total_facebook_star, UI_Script.l1, UI_Script.l2, UI_Script.l3,
				UI_Script.l4, BikeController.starcount, BikeController.speed, InputX.enabled, AudioListener.volume);
		}
	}
}
