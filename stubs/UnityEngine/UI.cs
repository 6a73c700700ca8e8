// A stand-in for Unity's engine, not Unity itself: the UI components that the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Slider : Component {
		float max = 1, current;

		public float maxValue {
			set {
				max = value;
				this.value = current;
			}
		}

		// Kept within 0..maxValue.
		public float value {
			get { return current; }
			set { current = Math.Max (0, Math.Min (value, max)); }
		}
	}

	public class Button : Component {
		public readonly ClickEvent onClick = new ClickEvent ();

		public class ClickEvent {
			readonly List<Action> listeners = new List<Action> ();

			public void AddListener (Action call) {
				listeners.Add (call);
			}

			// The host's click.
			public void Invoke () {
				foreach (var call in listeners)
					call ();
			}
		}
	}

	public class Image : Component {
		public Color color = Color.white;
	}

	public class Text : Component {
		public string text = "";
	}
}
