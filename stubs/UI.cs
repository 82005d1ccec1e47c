// Stand-in for Unity's UI components (UnityEngine.UI).
using System;

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
		public Color color;
	}

	public class Image : Component {
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Button : Behaviour {
		/// <summary>
		/// A plain delegate, unlike Unity's ButtonClickedEvent.
		/// </summary>
		public Action onClick;
	}
}
