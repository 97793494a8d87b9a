// Replacement for the CnControls input package (from the engine's asset store, served by no registry):
// there are no on-screen controls here, so it answers from the engine's Input axes and buttons.
using UnityEngine;

namespace CnControls
{
	public static class CnInputManager
	{
		public static float GetAxis(string axisName) { return Input.GetAxis(axisName); }
		public static bool GetButtonDown(string buttonName) { return Input.GetButtonDown(buttonName); }
	}
}
