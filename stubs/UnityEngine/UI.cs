// Stand-in for the Unity engine's UI and scene manager: what the scripts set and read back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

		// The fade is not drawn, so it ends at once.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic { }
	public class ScrollRect : MonoBehaviour { }

	public class Slider : MonoBehaviour
	{
		public float value;
	}

	// A toggle that turns on turns the others of its group (its parent) off.
	public class Toggle : MonoBehaviour
	{
		bool _On;
		public bool isOn
		{
			get => _On;
			set
			{
				if (value)
				{
					transform.parent?.GetComponent<ToggleGroup>()?.SetAllTogglesOff();
				}
				_On = value;
			}
		}
	}

	public class ToggleGroup : MonoBehaviour
	{
		public void SetAllTogglesOff()
		{
			foreach (Toggle t in GetComponentsInChildren<Toggle>())
			{
				t.isOn = false;
			}
		}

		public IEnumerable<Toggle> ActiveToggles() => GetComponentsInChildren<Toggle>().Where(t => t.isOn);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
