// Stand-in for the game engine's immediate-mode GUI (UnityEngine.GUI): each control records what it drew
// in EngineHost.Drawn and reads this frame's tap and typing. It draws nothing on a screen.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	/// <summary>
	/// Imitates the engine's immediate-mode GUI. Each control shifts its rect by the offsets of the
	/// open groups. It then writes one line to EngineHost.Drawn with the drawing object's name, the
	/// control kind, the screen rect, the text and the style's background name. A tappable control
	/// consumes the frame's pending click when it falls inside its rect, so only the first such
	/// control drawn under the click reacts.
	/// </summary>
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})", x, y, width, height);
		}
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public int fontSize;
		public Vector2 contentOffset;
		public float fixedWidth;
		public float fixedHeight;
	}

	public class GUISkin {
		public GUIStyle horizontalSliderThumb = new GUIStyle();
	}

	public static class GUI {
		internal static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static MonoBehaviour focusOwner;
		static Rect focusRect;

		public static int depth;
		public static GUISkin skin;
		public static Color color = new Color(1f, 1f, 1f, 1f);

		public static void BeginGroup(Rect position) {
			groups.Push(new Vector2(position.x + Offset().x, position.y + Offset().y));
		}

		public static void EndGroup() {
			groups.Pop();
		}

		public static bool Button(Rect position, string text) {
			return Button(position, text, null);
		}

		public static bool Button(Rect position, string text, GUIStyle style) {
			Rect screen = OnScreen(position);
			Record("Button", screen, text, style);
			return Tapped(screen);
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) {
			Rect screen = OnScreen(position);
			bool result = Tapped(screen) ? !value : value;
			Record("Toggle", screen, result + text, style);
			return result;
		}

		public static string TextField(Rect position, string text) {
			return TextField(position, text, null);
		}

		public static string TextField(Rect position, string text, GUIStyle style) {
			Rect screen = OnScreen(position);
			if (Tapped(screen)) {
				focusOwner = EngineHost.drawing;
				focusRect = screen;
			}
			if (EngineHost.typed != null && focusOwner == EngineHost.drawing && focusRect.Equals(screen)) {
				text += EngineHost.typed;
				EngineHost.typed = null;
			}
			Record("TextField", screen, text, style);
			return text;
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			Record("Label", OnScreen(position), text, style);
		}

		public static void DrawTexture(Rect position, Texture image) {
			DrawTexture(position, image, ScaleMode.StretchToFill);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) {
			// The scale mode is ignored here, whereas Unity fits or stretches the texture by it.
			Record("Texture", OnScreen(position), image != null ? image.name : null, null);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
			Rect screen = OnScreen(position);
			Vector2? tap = EngineHost.click;
			if (Tapped(screen)) {
				value = leftValue + (tap.Value.x - screen.x) / screen.width * (rightValue - leftValue);
			}
			Record("Slider", screen, value.ToString(CultureInfo.InvariantCulture), null);
			return value;
		}

		static Vector2 Offset() {
			return groups.Count > 0 ? groups.Peek() : new Vector2(0, 0);
		}

		static Rect OnScreen(Rect position) {
			return new Rect(position.x + Offset().x, position.y + Offset().y, position.width, position.height);
		}

		static void Record(string kind, Rect screen, string text, GUIStyle style) {
			string background = style != null && style.normal.background != null ? " " + style.normal.background.name : string.Empty;
			EngineHost.Drawn.Add(EngineHost.drawing.gameObject.name + " " + kind + " " + screen + " \"" + text + "\"" + background);
		}

		static bool Tapped(Rect screen) {
			if (EngineHost.click.HasValue && screen.Contains(EngineHost.click.Value)) {
				EngineHost.click = null;
				return true;
			}
			return false;
		}
	}
}
