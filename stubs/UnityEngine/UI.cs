// Stand-in for the Unity engine's UI (UnityEngine.UI.dll), which comes with the engine and can't be had here:
// texts and images hold their values and draw nothing.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
