// Stand-in for the ProCamera2D asset-store plug-in: a component on the camera that, each frame, moves
// its camera's local x and y to the weighted centre of its targets (a pan rig above it keeps its offset).
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2D : MonoBehaviour
	{
		static ProCamera2D s_Instance;
		public static ProCamera2D Instance
		{
			get { if (s_Instance == null) s_Instance = FindObjectOfType<ProCamera2D>(); return s_Instance; }
		}

		public List<(Transform target, float h, float v)> CameraTargets = new List<(Transform, float, float)>();

		public void AddCameraTarget(Transform target, float targetHorizontalInfluence, float targetVerticalInfluence)
		{
			CameraTargets.Add((target, targetHorizontalInfluence, targetVerticalInfluence));
		}

		void LateUpdate()
		{
			float x = 0, y = 0, wx = 0, wy = 0;
			foreach ((Transform t, float h, float v) in CameraTargets)
			{
				if (t == null) continue;
				x += t.position.x * h; wx += h;
				y += t.position.y * v; wy += v;
			}
			if (wx == 0 && wy == 0) return;
			Vector3 p = transform.localPosition;
			transform.localPosition = new Vector3(wx > 0 ? x / wx : p.x, wy > 0 ? y / wy : p.y, p.z);
		}
	}
}
