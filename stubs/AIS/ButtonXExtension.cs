// Stand-in for the AIS framework's button input: each touch that ends this frame is cast through
// the camera, and the object hit names the method of the target that runs (Name_N runs Name(N)).
// An object whose name names no method takes the tap and nothing runs.
using System;
using System.Reflection;
using UnityEngine;

namespace AIS
{
	public static class ButtonXExtension
	{
		const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static void ProcessInput(MonoBehaviour target, Camera camera)
		{
			if (!InputX.enabled)
				return;
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase != TouchPhase.Ended)
					continue;
				Vector3 p = camera.ScreenToWorldPoint(touch.position);
				Collider hit = null;
				foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
				{
					Vector3 at = c.transform.position, size = c.transform.lossyScale;
					if (c.enabled && Math.Abs(p.x - at.x) < Math.Abs(size.x) / 2f && Math.Abs(p.y - at.y) < Math.Abs(size.y) / 2f
						&& (hit == null || at.z < hit.transform.position.z))
						hit = c;
				}
				if (hit == null)
					continue;
				string name = hit.name;
				MethodInfo m = target.GetType().GetMethod(name, Methods, null, Type.EmptyTypes, null);
				object[] args = null;
				int cut = name.LastIndexOf('_'), n;
				if (m == null && cut > 0 && int.TryParse(name.Substring(cut + 1), out n))
				{
					m = target.GetType().GetMethod(name.Substring(0, cut), Methods, null, new[] { typeof(int) }, null);
					args = new object[] { n };
				}
				if (m != null)
					m.Invoke(target, args);
			}
		}
	}
}
