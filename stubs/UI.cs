// Stands in for Unity's UI components (UnityEngine.UI) that the game's scripts use.
namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
		public Color color;
	}

	public class Slider : Component {
		/// <summary>
		/// A plain field, so it is not clamped to minValue and maxValue and fires no
		/// onValueChanged, unlike Unity's Slider.
		/// </summary>
		public float value;
	}

	public class Outline : Component {
		public Color effectColor;
	}
}
