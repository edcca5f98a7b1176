// Stand-in for the Unity engine's UI components: only what the game's scripts call.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Button : Component
	{
		public bool interactable = true;

		// The button's own image, on the same object.
		public Image image => GetComponent<Image>();
	}
}
