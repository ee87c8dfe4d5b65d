/*
 * Captures Unity log messages through Application.RegisterLogCallback and draws them in an
 * on-screen IMGUI window. AddMessage keeps a limited list of recent messages, while messageIndexes
 * counts every message ever received per LogType, so captions can show kept versus total counts.
 * OnGUI draws nothing while the list is empty; otherwise UpdateGui records the viewport size and
 * GuiWindowFunction draws a toolbar and the message list, storing the toolbar width in barWidth.
 * AddMessage reads viewportSize and barWidth from the last drawn frame to decide whether to keep
 * following the newest message. The Enabled property ties the component's enabled state to
 * callback registration.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

namespace UnityLibrary.Debuging
{
    public class ConsoleGui : MonoBehaviour
    {
        private int messageHeight = 20;
        private int top = 20;
        private int border = 2;
        private int scrollThickness = 17;
        private int barHeight = 20;
        private float barWidth = 0;

        private bool initialized = false;
        private bool listening = false;

        /// <summary>
        /// One captured log entry with its running index, capture time and type.
        /// </summary>
        private class Message
        {
            private string msg = string.Empty;

            public Message(uint index, string text, string stackTrace, LogType type)
            {
                Index = index;
                DateTime = DateTime.Now;
                Text = text;
                Type = type;
            }

            public uint Index { get; private set; }

            public DateTime DateTime { get; private set; }

            public LogType Type { get; private set; }

            public string Text { get; private set; }

            public string StackTrace { get; private set; }

            public override string ToString()
            {
                // Formats on first use and caches the result, because every message's ToString is
                // called on each GUI pass; the result looks like "12) [HH:mm:ss.fff] Log: text",
                // with the time in invariant culture.
                if (string.IsNullOrEmpty(msg))
                {
                    msg = string.Format("{0}) [{1}] {2}: {3}", Index, DateTime.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture), Type, Text);
                }
                return msg;
            }
        }

        private List<Message> messages = new List<Message>();

        [Range(1, 1000)]
        [SerializeField]
        private int maxMessageCount = 50;
        /// <summary>
        /// Total messages received per LogType; Clear and trimming never reduce it, so sums over it
        /// give running indexes and the totals shown in captions.
        /// </summary>
        private Dictionary<LogType, uint> messageIndexes = new Dictionary<LogType, uint>();

        public Color errorColor = Color.red;
        public Color warningColor = Color.yellow;

        public bool showErrors = true;
        public bool showWarnings = true;
        public bool showLogs = true;

        public int guiWindowID = 300;
        private Vector2 guiSizeHint = new Vector2(800, 120);
        private Vector2 scrollVector = Vector2.zero;
        private Vector2 barScrollVector = Vector2.zero;

        private Vector2 viewportSize = Vector2.zero;

        #region Unity Methods

        private void Awake()
        {
            // Runs while initialized is still false, so the setter registers the callback even
            // though enabled already matches.
            Enabled = this.enabled;
            initialized = true;
        }

        private void OnDestroy()
        {
            Enabled = false;
        }

        private void OnEnable()
        {
            Enabled = this.enabled;
        }

        private void OnDisable()
        {
            Enabled = false;
        }

        #endregion

        /// <summary>
        /// Same 1..1000 range as the Range attribute, which only limits the Inspector.
        /// </summary>
        public int MaxMessageCount
        {
            get
            {
                return maxMessageCount;
            }
            set
            {
                maxMessageCount = Mathf.Clamp(value, 1, 1000);
            }
        }

        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                // Skips repeat work once initialized; before that the callback must be set even
                // when the value is unchanged. The callback's own state is compared, because Unity
                // has already changed enabled when OnEnable or OnDisable runs.
                if (listening == value && initialized)
                {
                    return;
                }

                listening = value;
                this.enabled = value;
                if (this.enabled)
                {
                    // Application.RegisterLogCallback holds one handler, so registering null below
                    // removes AddMessage again.
                    Application.RegisterLogCallback(AddMessage);
                }
                else
                {
                    Application.RegisterLogCallback(null);
                }
            }
        }

        public void Clear()
        {
            messages.Clear();
        }

        /// <summary>
        /// Called by Unity for each log message while registered; it also keeps the list following
        /// new messages when it was already scrolled to the bottom.
        /// </summary>
        private void AddMessage(string text, string stackTrace, LogType type)
        {
            // Counting first makes the sum below include this message: with 2 logs and 1 warning
            // already seen, a new error gets index 4.
            if (!messageIndexes.ContainsKey(type))
            {
                messageIndexes.Add(type, 1);
            }
            else
            {
                messageIndexes[type]++;
            }

            // Height of the toolbar's horizontal scrollbar, nonzero only when the last drawn
            // toolbar was wider than the viewport; this local hides the barHeight field.
            int barHeight = viewportSize.x - 4 < barWidth ? scrollThickness : 0;
            float viewportHeight = viewportSize.y - top - messageHeight - border - barHeight;

            float maxScrollY = (messages.Count) * messageHeight - viewportHeight;
            // Follows new messages if the list was scrolled to its end, or if no frame has been
            // drawn yet and barWidth is still 0.
            bool scrollDown = scrollVector.y >= maxScrollY || barWidth <= 0;

            if (messages.Count >= MaxMessageCount)
            {
                if (!scrollDown)
                {
                    // Moves the view up one row so the same messages stay visible after the oldest
                    // one is removed.
                    scrollVector.y = Mathf.Max(0, scrollVector.y - messageHeight);
                }
                // Trims so one slot is free for the new message; this also covers a lowered
                // MaxMessageCount, e.g. with 50 kept and a limit of 10 it removes 41, leaving 10
                // after the add.
                messages.RemoveRange(0, messages.Count - MaxMessageCount + 1);
            }

            uint index = 0;
            foreach (var item in messageIndexes)
            {
                index += item.Value;
            }
            messages.Add(new Message(index, text, stackTrace, type));

            if (scrollDown)
            {
                // Sets the scroll offset to the full content height so the newest message is in
                // view.
                scrollVector.y = messages.Count * messageHeight;
            }
        }

        public Vector2 GuiSizeHint { get { return guiSizeHint; } }

        private void OnGUI()
        {
            // Nothing is drawn while the list is empty, including right after Clear.
            if (!messages.Any())
            {
                return;
            }

            // A 20-pixel screen margin, separate from the border field used inside the window.
            int border = 20;

            UpdateGui(new Rect(border, border, Screen.width - 2 * border, Screen.height - 2 * border));
        }

        private void UpdateGui(Rect viewport)
        {
            // Stored so AddMessage can work out the visible list height between draws.
            viewportSize = viewport.size;

            uint totalMsgCount = 0;
            foreach (var item in messageIndexes)
            {
                totalMsgCount += item.Value;
            }

            // Shows "Console[kept/total]" once older messages were trimmed or cleared, e.g.
            // Console[50/73]; otherwise "Console[n]".
            string windowCaption = messages.Count >= totalMsgCount ? string.Format("Console[{0}]:", messages.Count) : string.Format("Console[{0}/{1}]:", messages.Count, totalMsgCount);

            GUI.Window(guiWindowID, viewport, GuiWindowFunction, windowCaption);
        }

        private void GuiWindowFunction(int windowID)
        {
            // Horizontal scrollbar height under the toolbar, based on barWidth from the previous
            // draw.
            int barHeight = viewportSize.x - 4 < barWidth ? scrollThickness : 0;

            // Content width is the widest message line but at least the viewport width minus a
            // vertical scrollbar, so long lines can be scrolled to sideways.
            float msgWidth = viewportSize.x - 4 - scrollThickness;
            GUIContent txtContent = new GUIContent();
            foreach (var msg in messages)
            {
                if (msg != null)
                {
                    txtContent.text = msg.ToString();
                    msgWidth = Mathf.CeilToInt(Mathf.Max(msgWidth, GUI.skin.textField.CalcSize(txtContent).x));
                }
            }

            // Inside this method top is the toolbar row height taken from the barHeight field,
            // this.top is the window's top offset, and barHeight is the scrollbar height.
            int top = this.barHeight;
            barScrollVector = GUI.BeginScrollView(new Rect(border, this.top, viewportSize.x - 4, this.top + barHeight), barScrollVector, new Rect(0, 0, barWidth, this.barHeight));
            float left = 0;
            txtContent.text = "Enabled";
            float width = GUI.skin.toggle.CalcSize(txtContent).x;
            // Unchecking calls the Enabled setter, which disables the component; Unity then stops
            // calling OnGUI, so the window closes until Enabled is set again elsewhere.
            Enabled = GUI.Toggle(new Rect(left, 0, width, top), Enabled, txtContent.text);
            left += width + 4;

            txtContent.text = "Clear";
            width = GUI.skin.button.CalcSize(txtContent).x;
            if (GUI.Button(new Rect(left, 0, width, top), txtContent.text))
            {
                Clear();
            }
            left += width + 4;

            // Errors, exceptions and asserts share one filter toggle and one counter.
            int msgCount = messages.Count(m => m.Type == LogType.Error || m.Type == LogType.Exception || m.Type == LogType.Assert);
            uint totalMsgCount = 0;
            foreach (var item in messageIndexes.Where(m => m.Key == LogType.Error || m.Key == LogType.Exception || m.Key == LogType.Assert))
            {
                totalMsgCount += item.Value;
            }

            txtContent.text = msgCount >= totalMsgCount ? string.Format("{0}[{1}]", LogType.Error, msgCount) : string.Format("{0}[{1}/{2}]", LogType.Error, msgCount, totalMsgCount);
            width = GUI.skin.toggle.CalcSize(txtContent).x;
            showErrors = GUI.Toggle(new Rect(left, 0, width, top), showErrors, txtContent.text);
            left += width + 4;

            msgCount = messages.Count(m => m.Type == LogType.Warning);
            totalMsgCount = 0;
            foreach (var item in messageIndexes.Where(m => m.Key == LogType.Warning))
            {
                totalMsgCount += item.Value;
            }

            txtContent.text = msgCount >= totalMsgCount ? string.Format("{0}[{1}]", LogType.Warning, msgCount) : string.Format("{0}[{1}/{2}]", LogType.Warning, msgCount, totalMsgCount);
            width = GUI.skin.toggle.CalcSize(txtContent).x;
            showWarnings = GUI.Toggle(new Rect(left, 0, width, top), showWarnings, txtContent.text);
            left += width + 4;

            msgCount = messages.Count(m => m.Type == LogType.Log);
            totalMsgCount = 0;
            foreach (var item in messageIndexes.Where(m => m.Key == LogType.Log))
            {
                totalMsgCount += item.Value;
            }

            txtContent.text = msgCount >= totalMsgCount ? string.Format("{0}[{1}]", LogType.Log, msgCount) : string.Format("{0}[{1}/{2}]", LogType.Log, msgCount, totalMsgCount);
            width = GUI.skin.toggle.CalcSize(txtContent).x;
            showLogs = GUI.Toggle(new Rect(left, 0, width, top), showLogs, txtContent.text);
            left += width + 4;

            // Measured toolbar width, used as the toolbar's content width on the next draw and by
            // AddMessage.
            barWidth = left;
            GUI.EndScrollView();

            // The list area starts below the toolbar and its scrollbar; its content height is one
            // messageHeight row per kept message.
            scrollVector = GUI.BeginScrollView(new Rect(border, this.top + top + barHeight, viewportSize.x - 4, viewportSize.y - messageHeight - this.top - border - barHeight), scrollVector, new Rect(0, 0, msgWidth, messages.Count * messageHeight));

            Color defColor = GUI.color;
            int index = 0;
            foreach (var msg in messages)
            {
                if (msg != null)
                {
                    switch (msg.Type)
                    {
                        case LogType.Error:
                        case LogType.Exception:
                        case LogType.Assert:
                            // Color is set before the filter check; a hidden row only changes
                            // GUI.color, which the next shown row or the reset after the loop
                            // overrides.
                            GUI.color = errorColor;
                            if (!showErrors)
                            {
                                // continue moves to the next message without advancing index, so
                                // hidden rows leave no gap.
                                continue;
                            }
                            break;

                        case LogType.Warning:
                            GUI.color = warningColor;
                            if (!showWarnings)
                            {
                                continue;
                            }
                            break;

                        default:
                            GUI.color = defColor;
                            if (!showLogs)
                            {
                                continue;
                            }
                            break;
                    }

                    // TextField lets the text be selected; its return value is dropped, so edits
                    // are not stored.
                    GUI.TextField(new Rect(0, index, msgWidth, messageHeight), msg.ToString());
                    index += messageHeight;
                }
            }

            // Restores the skin color so later GUI drawing is not tinted.
            GUI.color = defColor;
            GUI.EndScrollView();
        }
    }
}
