// Stand-in for Edy's Vehicle Physics (EVP): the input's tilt switch and the camera's target, as flags the scripts set.
using UnityEngine;

namespace EVP {
	public class VehicleStandardInput : MonoBehaviour {
		public bool tiltSteering;
		public void SetTilt() { tiltSteering = true; }
	}

	public class VehicleCameraController : MonoBehaviour {
		public Transform target;
		public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings();

		public class SmoothFollowSettings {
			public bool followVelocity = true;
		}
	}
}
