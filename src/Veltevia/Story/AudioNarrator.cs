/*
 * Turns a tab-separated timing list into timed text fragments and shows them in one label,
 * coloring whichever fragment the AudioSource is currently playing. Awake parses the list into
 * narrationLabels, taking labelsText or labelsFile when labelsText is empty. Parsing splits
 * leading and trailing punctuation into zero-length fragments, and Start renders everything
 * unhighlighted. Each frame UpdateAudioTime checks the playback time against the fragment in
 * lastHighlightIndex. Only when playback has left that fragment does it search for a new one and
 * ask UpdateLabel to rebuild the text. lastHighlightIndex is shared by both methods and also
 * serves as the key that lets UpdateLabel skip identical rebuilds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Linq;
using System.Text;
using System.Globalization;
using UnityLibrary.Additions;
using Veltevia.Story;

namespace Veltevia.Story
{
    [RequireComponent(typeof(AudioSource))]
    public class AudioNarrator : MonoBehaviour {
        /// <summary>
        /// Length of an opening six-hex-digit tag such as [00FF00], as matched by colorBeginRegex,
        /// so one Remove call cuts it out.
        /// </summary>
        private const int colorBeginLenght = 8;
        /// <summary>
        /// Length of the closing [-] tag matched by colorEndRegex.
        /// </summary>
        private const int colorEndLenght = 3;
        /// <summary>
        /// One line per fragment: start seconds, tab, end seconds, tab, text. Both times need a
        /// decimal point, so "1.25&lt;tab&gt;2.00&lt;tab&gt;Hello" matches, while
        /// "1&lt;tab&gt;2&lt;tab&gt;Hello" fails and is logged as unformatted.
        /// </summary>
        private const string Pattern = @"^(\d+\.\d+)\t(\d+\.\d+)\t(.+)";
        /// <summary>
        /// Wraps text in a color tag; {0} is a six-digit hex color and {1} is the text.
        /// </summary>
        private const string ColorTemplate = @"[{0}]{1}[-]";

        [SerializeField] private UILabel label;
        [SerializeField] private TextAsset labelsFile;
        [SerializeField] private string labelsText;
        /// <summary>
        /// Used as a format string whose {0} receives the joined fragments, so any literal braces
        /// in it must be doubled.
        /// </summary>
        [SerializeField] private string template = string.Empty;
 
        /// <summary>
        /// Key/value substitutions applied to every fragment in list order by ReplaceConstants.
        /// </summary>
        [SerializeField] private List<Constant> constants = new List<Constant>();

        private AudioSource audioSource;
        /// <summary>
        /// Converted to highlightTxtColor in Awake; ColorToString drops the alpha.
        /// </summary>
        private Color highlightColor = new Color (0f, 0.535f, 0.7f);
        private string highlightTxtColor = "FF00FF";
        /// <summary>
        /// Color for text outside the highlight. Awake replaces it with the label's own color only
        /// when a label was assigned in the inspector.
        /// </summary>
        private string txtColor = "000000";
        
        private List<NarrationLabel> narrationLabels = new List<NarrationLabel>();
        private StringBuilder stringBuilder = new StringBuilder();
        /// <summary>
        /// Starts at int.MinValue rather than -1, so the first UpdateLabel(-1) from Start is not
        /// skipped by the unchanged-index check.
        /// </summary>
        private int lastHighlightIndex = int.MinValue;

        private Regex colorBeginRegex = new System.Text.RegularExpressions.Regex(@"\[[0-9A-F]{6}\]");
        private Regex colorEndRegex = new System.Text.RegularExpressions.Regex(@"\[\-]");

        #region LIFECYCLE

        private void Awake () {
            // The component's AudioSource, which RequireComponent guarantees is present.
            audioSource = audio;
            
            if (label == null) {
                Debug.LogWarning(string.Format("'{0}' AudioNarrator has null label value", name));
                // On this fallback path txtColor keeps its default, because the child label's
                // color is not read.
                label = GetComponentInChildren<UILabel>();
            } else
                txtColor = ColorToString(label.color);
            
            highlightTxtColor = ColorToString(highlightColor);

            if (labelsFile == null && string.IsNullOrEmpty(labelsText))
                Debug.LogWarning(string.Format("'{0}' AudioNarrator has null labels value", name));
            
            if (label != null)
                ReadLabels(string.IsNullOrEmpty(labelsText) && labelsFile != null ? labelsFile.text : labelsText);
        }

        private void Start () {
            // Renders all fragments in txtColor before any playback.
            UpdateLabel();
        }

        #endregion

        private string ColorToString(Color color) {
            // Formats the RGB channels as two-digit uppercase hex, so white (1,1,1) becomes
            // "FFFFFF". This is the same form that colorBeginRegex strips out.
            return string.Format("{0:X2}{1:X2}{2:X2}", Mathf.RoundToInt(color.r*255), Mathf.RoundToInt(color.g*255), Mathf.RoundToInt(color.b*255));
        }

        /// <summary>
        /// Rebuilds narrationLabels from scratch and returns whether any fragment was produced.
        /// Empty input leaves the list empty and returns false.
        /// </summary>
        private bool ReadLabels(string source) {
            narrationLabels.Clear();
            
            if (string.IsNullOrEmpty(source))
                return false;
            
            string line = string.Empty;
            var reading = new StringReader(source);
            while((line = reading.ReadLine()) != null) {
                // Blank lines are skipped without a warning.
                if (!string.IsNullOrEmpty(line)) {
                    bool success = false;

                    Match m = Regex.Match(line, Pattern);
                    if (m.Success) {
                        var b = m.Groups[1].Value;
                        var e = m.Groups[2].Value;
                        var t = m.Groups[3].Value;

                        var nn = System.Environment.NewLine;
                        
                        float begin, end;
                        if (float.TryParse(b, NumberStyles.Any, CultureInfo.InvariantCulture, out begin) &&
                            float.TryParse(e, NumberStyles.Any, CultureInfo.InvariantCulture, out end) &&
                            !string.IsNullOrEmpty(t))
                        {
                            success = true;
                            // A negative start, an end before the start, an overlap with the
                            // previous fragment of more than a millisecond, or a start earlier
                            // than the previous start only logs a warning. The fragment is still
                            // added, and NarrationLabel clamps its times.
                            if (begin < 0 || end < begin || 
                                (narrationLabels.Count > 0 && narrationLabels[narrationLabels.Count-1] != null && 
                                ((narrationLabels[narrationLabels.Count-1].EndTime - begin > 0.001) || (narrationLabels[narrationLabels.Count-1].StartTime > begin))))
                                Debug.LogWarning(string.Format("'{0}' AudioNarrator has incompartible labels times '{1}' line value", name, line));
                            
                            // A literal backslash-n in the source becomes a real line break, and
                            // spaces at both ends are removed.
                            var lt = t.Replace("\\n", nn).Trim(" ".ToCharArray());
                            var rt = lt.TrimStart((nn + "\"'(").ToCharArray());
                            
                            // Example: for "\"Hello, world.\"" the trimmed rt is "Hello,
                            // world.\"", found at index 1. A zero-length "\"" fragment is emitted
                            // at begin, and lt becomes the rest.
                            int sp = lt.IndexOf(rt);
                            if (sp > 0) {
                                narrationLabels.Add(new NarrationLabel(begin, begin, ReplaceConstants(lt.Substring(0, sp))));
                                lt = rt;
                            }
                            
                            // Continuing the example, the trailing ".\"" is split off: "Hello,
                            // world" spans begin..end and ".\" " sits at end with zero length.
                            // Zero-length fragments can never be highlighted because
                            // UpdateAudioTime requires StartTime <= time < EndTime, so punctuation
                            // keeps the base color.
                            rt = lt.TrimEnd("\"').,!?-".ToCharArray());
                            if (lt.Length > rt.Length) {
                                narrationLabels.Add(new NarrationLabel(begin, end, ReplaceConstants(rt)));
                                // The trailing space separates this fragment from the next when
                                // UpdateLabel concatenates them.
                                narrationLabels.Add(new NarrationLabel(end, end, ReplaceConstants(lt.Substring(rt.Length)+" ")));
                            }
                            else
                                narrationLabels.Add(new NarrationLabel(begin, end, ReplaceConstants(lt+" ")));
                        }
                    }
                    
                    if (!success)
                        Debug.LogWarning(string.Format("'{0}' AudioNarrator has unformatted labels '{1}' line value", name, line));
                }
            }
            
            if (narrationLabels.Any()) {
                // NarrationLabel is read-only, so the last fragment is replaced in order to drop
                // the trailing space that would otherwise end the label text.
                var lastLabel = narrationLabels.Last();
                narrationLabels.RemoveAt(narrationLabels.Count()-1);
                narrationLabels.Add(new NarrationLabel(lastLabel.StartTime, lastLabel.EndTime, lastLabel.Text.TrimEnd(" ".ToCharArray())));
            }
            
            return narrationLabels.Count > 0;
        }

        /// <summary>
        /// Replacements run in list order, so a later key can match text produced by an earlier
        /// value; empty keys are ignored.
        /// </summary>
        private string ReplaceConstants(string text) {
            foreach(var constant in constants)
                if (!string.IsNullOrEmpty(constant.Key) && text.Contains(constant.Key))
                    text = text.Replace(constant.Key, constant.Value);
            
            return text;
        }

        /// <summary>
        /// Rebuilds the whole label text with the fragment at highlightIndex recolored, where -1
        /// means none. Returns false when there is no label or nothing was parsed, and true without
        /// any work when the index is unchanged.
        /// </summary>
        private bool UpdateLabel(int highlightIndex = -1) {
            if (label == null || narrationLabels.Count <= 0)
                return false;
            
            if (lastHighlightIndex == highlightIndex)
                return true;
            
            stringBuilder.Length = 0;
            
            for(int i=0; i < narrationLabels.Count; i++)
                if (narrationLabels[i] != null && !string.IsNullOrEmpty(narrationLabels[i].Text)) {
                    if (i == highlightIndex) {
                        string str = narrationLabels[i].Text;

                        // Color tags inside the highlighted fragment would override the highlight,
                        // so each opening tag is removed along with the first closing tag found
                        // after that removal.
                        var bm = colorBeginRegex.Match(str);
                        while(bm.Success) {
                            str = str.Remove(bm.Index, colorBeginLenght);
    
                            var em = colorEndRegex.Match(str);
                            if (em != null && em.Success)
                                str = str.Remove(em.Index, colorEndLenght);
                            
                            bm = colorBeginRegex.Match(str);
                        }
                        
                        stringBuilder.AppendFormat(ColorTemplate, highlightTxtColor, str);
                    }
                    else
                        stringBuilder.Append(narrationLabels[i].Text);
                }
            
            // Color tags in the text need encoding enabled. The tint is set to white because the
            // original label color already lives in txtColor.
            label.supportEncoding = true;
            label.color = Color.white;
            label.overflowMethod = UILabel.Overflow.ResizeHeight;
            
            string result = string.Empty;

            if (!string.IsNullOrEmpty(template))
                result = string.Format(string.Format(ColorTemplate, txtColor, template), stringBuilder.ToString());
            else
                result = string.Format(ColorTemplate, txtColor, stringBuilder.ToString());

            label.text = result;
            
            lastHighlightIndex = highlightIndex;
            return true;
        }

        private void Update () {
            if (label != null)
                UpdateAudioTime();
        }
        
        /// <summary>
        /// Rescans when nothing is highlighted yet playback has advanced, when the stored index is
        /// out of range or its entry is null, or when the time has left the highlighted fragment's
        /// span.
        /// </summary>
        private void UpdateAudioTime() {
            if (audioSource != null) {
                if (lastHighlightIndex < 0 && audioSource.time > 0f || 
                    (lastHighlightIndex >= narrationLabels.Count || lastHighlightIndex >= 0 && (
                        narrationLabels[lastHighlightIndex] == null ||
                        narrationLabels[lastHighlightIndex].StartTime > audioSource.time ||
                        narrationLabels[lastHighlightIndex].EndTime < audioSource.time
                    ))) {
                    int highlightIndex = -1;
                    
                    // The first fragment whose span contains the time wins. While the source is
                    // not playing no fragment matches, so the highlight is cleared.
                    for(int i=0; i < narrationLabels.Count; i++)
                        if (audioSource.isPlaying &&
                            narrationLabels[i] != null &&
                            narrationLabels[i].StartTime <= audioSource.time &&
                            narrationLabels[i].EndTime > audioSource.time) {
                            highlightIndex = i;
                            break;
                        }

                    // Repeated -1 results cost nothing because of UpdateLabel's unchanged-index
                    // check.
                    UpdateLabel(highlightIndex);
                }
            }
        }

        [System.Serializable]
        public class NarrationLabel {
            private float startTime;
            private float endTime;
            private string text = string.Empty;

            /// <summary>
            /// Clamps start to zero or more and end to at least start, so (3, 1) becomes a
            /// zero-length fragment at 3.
            /// </summary>
            public NarrationLabel(float startTime = 0, float endTime = 0, string text = "") {
                this.startTime = Mathf.Max(0f, startTime);
                this.endTime = Mathf.Max(this.startTime, endTime);
                this.text = text;
            }

            public float StartTime {
                get { return startTime; }
            }

            public float EndTime {
                get { return endTime; }
            }

            public string Text {
                get { return text; }
            }
        }

        [System.Serializable]
        private class Constant : UnityKeyValuePair<string, string> {
        }
    }
}
