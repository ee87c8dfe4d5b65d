/*
 * Keeps the last ten lines that the reporter's EventOccured event delivers and draws them in the
 * top-left corner in debug builds. SetReporter moves the subscription from the old reporter to the
 * new one, and destroying the object unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityLibrary.Additions
{
    /// <summary>
    /// Shows the last lines that a reporter raised in the top-left corner; debug builds only.
    /// </summary>
    public class GuiLogger : MonoBehaviour
    {
        private const int MaxLineCount = 10;

        private const int LineHeight = 20;

        private readonly List<string> lines = new List<string>();

        private IEventReporter reporter;

        public void SetReporter(IEventReporter reporter)
        {
            if (this.reporter != null)
            {
                this.reporter.EventOccured -= OnEventOccured;
            }

            this.reporter = reporter;

            if (this.reporter != null)
            {
                this.reporter.EventOccured += OnEventOccured;
            }
        }

        private void OnEventOccured(string line)
        {
            lines.Add(line);
            if (lines.Count > MaxLineCount)
            {
                // Trims from the front, so the oldest lines go: with 11 lines, RemoveRange(0, 1)
                // drops the first.
                lines.RemoveRange(0, lines.Count - MaxLineCount);
            }
        }

        private void OnGUI()
        {
            if (Debug.isDebugBuild == false)
            {
                return;
            }

            for (int i = 0; i < lines.Count; i++)
            {
                // Each line sits 20 units below the previous one, inset 10 from the edges.
                GUI.Label(new Rect(10, 10 + i * LineHeight, Screen.width - 20, LineHeight), lines[i]);
            }
        }

        private void OnDestroy()
        {
            SetReporter(null);
        }
    }
}
