using System;
using Veltevia.Ui;
using UnityEngine;
using UnityLibrary.Additions;
using UnityLibrary.Effects;
using UnityLibrary.Extensions;

namespace Veltevia.Story.Comprehension.Ui
{
	/// <summary>
	/// Question answer view.
	/// </summary>
	[RequireComponent(typeof(BoxCollider))]
	public class QuestionAnswerView : View<QuestionAnswerView.QuestionAnswerViewData>
	{
		#region Constants

		/// <summary>
		/// Collider width expansion.
		/// </summary>
		private const int ColliderExpansion = 60;

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the user clicked on this answer.
		/// </summary>
		public event Action<IQuestionAnswer> Clicked;

		#endregion

		#region Inspector

		/// <summary>
		/// Label for answer.
		/// </summary>
		[SerializeField]
		private UILabel label;

		/// <summary>
		/// Animated element.
		/// </summary>
		[SerializeField]
		private AnimatedElement animatedElement;

		/// <summary>
		/// The color for solved mark.
		/// </summary>
		[SerializeField]
		private Color solvedColor = Color.green;

		/// <summary>
		/// The solved effect.
		/// </summary>
		[SerializeField]
		private Effect solvedEffect;

		/// <summary>
		/// The unsolved effect.
		/// </summary>
		[SerializeField]
		private Effect unsolvedEffect;

		/// <summary>
		/// Disabled alpha.
		/// </summary>
		[SerializeField]
		private float disabledColorAlpha = 0.2f;

		#endregion

		/// <summary>
		/// Flag meaning that the view has been initialized.
		/// </summary>
		private bool initialized;

		/// <summary>
		/// The box collider.
		/// </summary>
		private BoxCollider boxCollider;

		/// <summary>
		/// The last state.
		/// </summary>
		private CheckingState lastState;

		/// <summary>
		/// Color of the undefined answer.
		/// </summary>
		private Color undefinedColor = Color.black;

		#region Properties

		/// <summary>
		/// Gets the width of the label.
		/// </summary>
		public int Width
		{
			get
			{
				// Falls back to 0 without a label, which leaves the collider at just the expansion
				// width.
				return this.label != null ? this.label.width : 0;
			}
		}

		#endregion

		#region Unity
		
		/// <summary>
		/// Initialize component.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			// The label's inspector colour becomes the colour for undefined answers and the base
			// for the faded disabled colour.
			if (this.Check("label", this.label != null, LogType.Assert))
			{
				this.undefinedColor = this.label.color;
			}

			this.Check("solvedEffect", this.solvedEffect != null, LogType.Assert);
			this.Check("unsolvedEffect", this.unsolvedEffect != null, LogType.Assert);

			this.boxCollider = this.GetComponent<BoxCollider>();
		}

		#endregion

		#region View implementation

		/// <summary>
		/// Show view with specified data.
		/// </summary>
		public override void Show(QuestionAnswerViewData data)
		{
			base.Show(data);
			this.UpdateView();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Updates the view state.
		/// </summary>
		private void UpdateView()
		{
			if (this.Target == null || this.Target.Answer == null)
			{
				return;
			}

			// The label is used here before the null check below, so a missing label fails at this
			// line.
			this.label.SetLabel(this.Target.Answer.Text);

			if (this.label != null)
			{
				// Marks are drawn only when the state changes, or on the first update, so repeated
				// updates do not redraw the line or ellipse or replay effects.
				if (lastState != this.Target.Answer.State || !this.initialized)
				{
					switch (this.Target.Answer.State)
					{
						case CheckingState.Unsolved:
							this.animatedElement.LabelToAnimate = this.label;
							this.animatedElement.ColorLine = this.Target.UnsolvedColor;
							// Brush sizes scale with screen height: on a 1080-pixel screen the
							// cross line is 21 pixels wide and the circle 10.
							this.animatedElement.BrushSizeLine = (int)(Screen.height * 0.02f);
							this.animatedElement.DrawLine();

							if (this.unsolvedEffect != null)
							{
								this.unsolvedEffect.Play();
							}

							break;
						case CheckingState.Solved:
							this.animatedElement.LabelToAnimate = this.label;
							this.animatedElement.ColorEllipse = this.solvedColor;
							this.animatedElement.BrushSizeEllipse = (int)(Screen.height * 0.01f);
							this.animatedElement.DrawEllipse();

							if (this.solvedEffect != null)
							{
								this.solvedEffect.Play();
							}

							break;
						case CheckingState.Disabled:
							// Disabled keeps the undefined colour with only alpha reduced, for
							// example 0.2 by default.
							var c = this.undefinedColor;
							c.a = this.disabledColorAlpha;
							this.label.color = c;
							break;
						default:
							this.label.color = this.undefinedColor;
							break;
					}
				}
			}

			this.lastState = this.Target.Answer.State;
			this.initialized = true;

			if (this.boxCollider != null)
			{
				// The collider is widened by the constant beyond the label width, for example 400
				// becomes 460, to give a larger tap target.
				this.boxCollider.size = new Vector2(this.Width + ColliderExpansion, this.boxCollider.size.y);
				// Only undefined answers remain clickable; any checked or disabled state turns off
				// the collider.
				this.boxCollider.enabled = this.Target.Answer.State == CheckingState.Undefined;
			}
		}

		/// <summary>
		/// Raises the click event.
		/// </summary>
		private void OnClick()
		{
			// Repeats the collider rule, so a click arriving after the state changed raises
			// nothing.
			if (this.Target == null || this.Target.Answer == null || this.Target.Answer.State != CheckingState.Undefined)
			{
				return;
			}

			this.Clicked.SendEvent(this.Target.Answer);
		}

		#endregion

		/// <summary>
		/// Question answer view data.
		/// </summary>
		public class QuestionAnswerViewData
		{
			#region Constructors

			/// <summary>
			/// Initializes a new instance of the <see cref="QuestionAnswerViewData"/> class.
			/// </summary>
			public QuestionAnswerViewData(IQuestionAnswer answer, Color unsolvedColor)
			{
				this.Answer = answer;
				this.UnsolvedColor = unsolvedColor;
			}

			#endregion

			#region Properties

			/// <summary>
			/// Gets the answer.
			/// </summary>
			/// <value>
			/// The answer.
			/// </value>
			public IQuestionAnswer Answer
			{
				get;
				private set;
			}

			/// <summary>
			/// Gets the color of the unsolved.
			/// </summary>
			/// <value>
			/// The color of the unsolved.
			/// </value>
			public Color UnsolvedColor
			{
				get;
				private set;
			}

			#endregion
		}
	}
}
