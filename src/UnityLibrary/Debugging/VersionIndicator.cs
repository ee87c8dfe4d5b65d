/*
 * Draws a version string at a screen corner or edge with immediate-mode GUI, in debug builds only.
 * Awake reads the text from a TextAsset, cuts it to at most 100 characters or falls back to
 * defaultVersion, and formats it with versionTemplate. OnGUI then sets the shared label style and
 * draws the text twice: first offset as a shadow, then in the text colour.
 */
using System;
using UnityEngine;


namespace UnityLibrary.Debugging {


	public sealed class VersionIndicator : MonoBehaviour {
		#region Private fields.

		const int maxLength = 100;

		[SerializeField] TextAsset file;
		
		[SerializeField] Font font;
		
		[SerializeField] string defaultVersion = "---";
		
		[SerializeField] string versionTemplate = "Version {0}";
		
		[SerializeField] int fontSize = 13;
		
		[SerializeField] Color textColor = Color.white;
		
		[SerializeField] FontStyle fontStyle = FontStyle.Bold;
		
		[SerializeField] TextAnchor anchor = TextAnchor.LowerRight;
		
		[SerializeField] Vector2 shift = new Vector2(4, 16);
		
		[SerializeField] bool shadow = true;
		
		[SerializeField] Color shadowColor = new Color(0, 0, 0, 0.65f);
		
		[SerializeField] Vector2 shadowDistance = new Vector2(0, 2);
		
		string version = string.Empty;

		
		#region MonoBehaviour's messages.

		/// <summary>
		/// Non-debug builds disable the component at once; the font size is clamped to at least 1
		/// and the shift to non-negative values.
		/// </summary>
		void Awake() {
			if (!Debug.isDebugBuild) {
				enabled = false;
				return;
			}
			fontSize = Math.Max(1, fontSize);
			shift.x = Mathf.Max(0, shift.x);
			shift.y = Mathf.Max(0, shift.y);
			string fileVersion = defaultVersion;
			if (file != null) {
				string buffer = file.text;
				if (buffer.Length > 0) {
					fileVersion = buffer.Substring(0, Math.Min(buffer.Length, maxLength));
				} else {
					Debug.LogWarning(string.Format("VersionIndicator failed to read '{0}' version file due to file is empty", file.name));
				}
			}
			// An empty template shows the raw text; otherwise a template of "Version {0}" and file
			// text "abc" give "Version abc".
			version = string.IsNullOrEmpty(versionTemplate) ? fileVersion : string.Format(versionTemplate, fileVersion);
		}

		void OnGUI() {
			if (!Debug.isDebugBuild) {
				return;
			}
			// These settings change GUI.skin.label for every label drawn with that skin, not only
			// this one.
			GUI.skin.label.alignment = anchor;
            GUI.skin.label.fontSize = fontSize;
            GUI.skin.label.fontStyle = fontStyle;
			if (font != null) {
                GUI.skin.label.font = font;
			}
            if (shadow) {
                DrawLabel(version, shadowColor, shadowDistance);
			}
            DrawLabel(version, textColor, Vector2.zero);
		}
		#endregion
		
		void DrawLabel(string text, Color color, Vector2 displacement) {
			// Upper anchors start shift.y from the top, middle anchors one line above the middle,
			// and lower anchors shift.y plus 1.5 lines above the bottom.
			float yShift = shift.y;
			if (anchor == TextAnchor.MiddleLeft || anchor == TextAnchor.MiddleRight || anchor == TextAnchor.MiddleCenter) {
				yShift = Screen.height / 2 - GUI.skin.label.lineHeight;
			} else if (anchor == TextAnchor.LowerLeft || anchor == TextAnchor.LowerRight || anchor == TextAnchor.LowerCenter) {
				yShift = Screen.height - shift.y - GUI.skin.label.lineHeight * 1.5f;
			}
            GUI.color = color;
			if (anchor == TextAnchor.MiddleLeft || anchor == TextAnchor.LowerLeft || anchor == TextAnchor.UpperLeft) {
				GUILayout.BeginArea(new Rect(shift.x + displacement.x, yShift + displacement.y, Screen.width, Screen.height));
			} else if (anchor == TextAnchor.MiddleRight || anchor == TextAnchor.LowerRight || anchor == TextAnchor.UpperRight) {
				// The area spans from one screen width to the left up to shift.x short of the
				// right edge, so right-aligned text ends shift.x in from that edge.
				GUILayout.BeginArea(new Rect(- Screen.width + displacement.x, yShift + displacement.y, Screen.width * 2 - shift.x, Screen.height));
			} else {
                GUILayout.BeginArea(new Rect(displacement.x, yShift + displacement.y, Screen.width, Screen.height));
			}
            GUILayout.Label(text);
            GUILayout.EndArea();
		}

		#endregion
	}
}
