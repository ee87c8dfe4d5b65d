using System.Collections.Generic;
using System.Linq;
using Veltevia.Ui;
using Veltevia.UI;
using UnityEngine;
using UnityLibrary.Additions;
using UnityLibrary.Extensions;

namespace Veltevia.Story.Comprehension.Ui
{
	/// <summary>
	/// Question view.
	/// </summary>
	public class QuestionView : View<QuestionView.QuestionViewData>
	{
		#region Inspector

		/// <summary>
		/// Text template.
		/// </summary>
		[SerializeField]
		private string textTemplate = "{0}. {1}";

		/// <summary>
		/// Max width of all answer views.
		/// </summary>
		[SerializeField]
		private int maxTextWidth = 1150;

		/// <summary>
		/// Label for text.
		/// </summary>
		[SerializeField]
		private UILabel textLabel;

		/// <summary>
		/// Grid positioner.
		/// </summary>
		[SerializeField]
		private GridPositioner gridPositioner;

		/// <summary>
		/// The answer view prefab.
		/// </summary>
		[SerializeField]
		private QuestionAnswerView answerViewPrefab;

		/// <summary>
		/// The background.
		/// </summary>
		[SerializeField]
		private UISprite background;

		/// <summary>
		/// Palette for crossing out wrong answers; each new answer view takes one colour from it.
		/// </summary>
		[SerializeField]
		private List<Color> crossColors;

		#endregion

		/// <summary>
		/// Min Y coordinate for grid.
		/// </summary>
		private float initialGridY;

		/// <summary>
		/// Min height of grid.
		/// </summary>
		private float initialGridHeight;

		/// <summary>
		/// Min height of background.
		/// </summary>
		private int initialBackgroundHeight;

		/// <summary>
		/// The list of answer views.
		/// </summary>
		private List<QuestionAnswerView> views = new List<QuestionAnswerView>();

		/// <summary>
		/// The unsolved colors.
		/// </summary>
		private List<Color> unsolvedColors = new List<Color>();

		/// <summary>
		/// The initial background color.
		/// </summary>
		private Color initialBackgroundColor = Color.green;

		/// <summary>
		/// The column count of the initial grid.
		/// </summary>
		private int initialGridColumnCount = 1;

		#region Unity

		/// <summary>
		/// Initialize component.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			this.Check("textLabel", this.textLabel != null, LogType.Assert);
			this.Check("answerViewPrefab", this.answerViewPrefab != null, LogType.Assert);
			this.Check("textTemplate", !string.IsNullOrEmpty(this.textTemplate), LogType.Assert);

			if (this.Check("gridPositioner", this.gridPositioner != null, LogType.Assert))
			{
				// Single-column layout values are captured once so the two-column layout can
				// always be computed from them rather than from already doubled values.
				this.initialGridY = this.gridPositioner.transform.localPosition.y;
				this.initialGridColumnCount = this.gridPositioner.ColumnCount;
				this.initialGridHeight = this.gridPositioner.Size.y;
			}

			if (this.Check("background", this.background != null, LogType.Assert))
			{
				this.initialBackgroundHeight = this.background.height;
				this.initialBackgroundColor = this.background.color;
			}
		}
		#endregion

		#region View implementation

		/// <summary>
		/// Show view with specified data.
		/// </summary>
		public override void Show(QuestionViewData data)
		{
			base.Show(data);

			if (this.Target != null && this.Target.Question != null)
			{
				// Subscribes on every Show; Hide removes one subscription, so Show and Hide are
				// expected to alternate.
				this.Target.Question.Checked += this.OnQuestionChecked;
				this.UpdateView();
			}
		}

		/// <summary>
		/// Hide this instance.
		/// </summary>
		public override void Hide()
		{
			if (this.Target != null && this.Target.Question != null)
			{
				this.Target.Question.Checked -= this.OnQuestionChecked;
			}

			base.Hide();
		}
		#endregion

		/// <summary>
		/// Raises the question checked event.
		/// </summary>
		private void OnQuestionChecked(IQuestion question)
		{
			if (question == null)
			{
				return;
			}

			this.UpdateView();
		}

		/// <summary>
		/// Updates the views.
		/// </summary>
		private void UpdateView()
		{
			if (this.Target == null || this.Target.Question == null)
			{
				return;
			}

			// The template gets the 1-based number and the question text, for example "3. Who ran
			// away?".
			this.textLabel.SetLabel(string.Format(this.textTemplate, this.Target.Index, this.Target.Question.Text));

			if (this.background != null)
			{
				// Background tint follows the current letter and falls back to the colour captured
				// in Awake.
				var letterData = SceneManager.Instance.GetLetterProperty(SceneManager.Instance.CurrentLetter);
				this.background.color = letterData != null ? letterData.LightColor : this.initialBackgroundColor;
			}

			if (this.answerViewPrefab == null)
			{
				return;
			}

			var widthSum = 0;
			var index = 0;
			var colors = new List<Color>();
			// A working copy of the palette, from which colours are removed so the first answers
			// get distinct colours.
			colors.AddRange(this.crossColors);

			for (index = 0; index < this.Target.Question.Answers.Count(); index++)
			{
				if (index >= this.views.Count())
				{
					QuestionAnswerView instance = Object.Instantiate(this.answerViewPrefab) as QuestionAnswerView;

					instance.transform.parent = (this.gridPositioner != null) ? this.gridPositioner.transform : this.transform;
					instance.transform.ResetLocal();
					instance.Clicked += this.OnAnswerClicked;

					this.views.Add(instance);

					// Seeding from question number and answer position makes the colour choice
					// repeatable: question 2, answer 3 always uses seed 32. This also changes the
					// global Unity random state.
					Random.seed = this.Target.Index + index * 10;
					// Once there are more answers than palette colours, picks come from the full
					// palette and can repeat; before that, each pick is removed from the working
					// copy so none repeat.
					if (this.views.Count > this.crossColors.Count)
					{
						this.unsolvedColors.Add(this.crossColors[Random.Range(0, this.crossColors.Count)]);
					}
					else
					{
						var colorIndex = Random.Range(0, colors.Count);
						this.unsolvedColors.Add(colors[colorIndex]);
						colors.RemoveAt(colorIndex);
					}
				}

				// Red is used only if no colour was ever assigned.
				var color = Color.red;
				if (this.unsolvedColors.Any())
				{
					color = this.unsolvedColors[index % this.unsolvedColors.Count()];
				}

				this.views[index].Show(new QuestionAnswerView.QuestionAnswerViewData(this.Target.Question.Answers.ElementAt(index), color));
				// Widths of all answers are summed to decide whether the answers fit the
				// single-column layout.
				widthSum += this.views[index].Width;
			}

			for (var i = index; i < this.views.Count(); i++)
			{
				if (this.views[i] != null)
				{
					this.views[i].Hide();
				}
			}

			if (this.gridPositioner != null)
			{
				// True means the answers fit; otherwise the grid switches to two columns and its y
				// offset, height and background height are doubled.
				var text = widthSum <= this.maxTextWidth;

				this.gridPositioner.transform.localPosition = new Vector3(
					this.gridPositioner.transform.localPosition.x, text ? this.initialGridY : this.initialGridY * 2, this.gridPositioner.transform.localPosition.z);
				this.gridPositioner.ColumnCount = text ? this.initialGridColumnCount : 2;
				this.gridPositioner.Size = new Vector2(this.gridPositioner.Size.x, text ? this.initialGridHeight : this.initialGridHeight * 2);

				if (this.background != null)
				{
					this.background.height = text ? this.initialBackgroundHeight : this.initialBackgroundHeight * 2;
				}

				this.gridPositioner.ArrangeObjects(
					this.views.Where(v => v != null && v.gameObject.activeInHierarchy).Select(v => v.gameObject));
			}
		}

		/// <summary>
		/// Raises the answer clicked event.
		/// </summary>
		private void OnAnswerClicked(IQuestionAnswer answer)
		{
			// The question itself judges the answer; the views redraw through its Checked event.
			if (this.Target == null || this.Target.Question == null || answer == null)
			{
				return;
			}

			this.Target.Question.CheckAnswer(answer);
		}

		/// <summary>
		/// Question view data.
		/// </summary>
		public class QuestionViewData
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="QuestionViewData"/> class.
			/// </summary>
			public QuestionViewData(IQuestion question, int index)
			{
				this.Question = question;
				this.Index = index;
			}

			/// <summary>
			/// Gets the question.
			/// </summary>
			/// <value>
			/// The question.
			/// </value>
			public IQuestion Question
			{
				get;
				private set;
			}

			/// <summary>
			/// Gets the index.
			/// </summary>
			/// <value>
			/// The index.
			/// </value>
			public int Index
			{
				get;
				private set;
			}
		}
	}
}
