using System.Collections.Generic;
using System.Linq;
using Veltevia.Ui;
using UnityEngine;
using UnityLibrary.Extensions;

namespace Veltevia.Story.Comprehension.Ui
{
	/// <summary>
	/// Comprehension view.
	/// </summary>
	public class ComprehensionView : View<IComprehensionController>
	{
		#region Inspector

		/// <summary>
		/// Question view prefab.
		/// </summary>
		[SerializeField]
		private QuestionView questionViewPrefab;

		/// <summary>
		/// The comprehension result view.
		/// </summary>
		[SerializeField]
		private ComprehensionResultView comprehensionResultView;

		/// <summary>
		/// The grid positioner.
		/// </summary>
		[SerializeField]
		private UI.GridPositioner gridPositioner;

		#endregion

		/// <summary>
		/// The views.
		/// </summary>
		private List<QuestionView> views = new List<QuestionView>();

		#region Unity

		/// <summary>
		/// Initialize component.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			this.Check("questionViewPrefab", this.questionViewPrefab != null, LogType.Assert);
			this.Check("comprehensionResultView", this.comprehensionResultView != null, LogType.Assert);
			this.Check("gridPositioner", this.gridPositioner != null, LogType.Assert);
		}

		#endregion

		#region View implementation

		/// <summary>
		/// Show view with specified data.
		/// </summary>
		public override void Show(IComprehensionController data)
		{
			base.Show(data);
			this.UpdateView();
		}

		/// <summary>
		/// Hide this instance.
		/// </summary>
		public override void Hide()
		{
			foreach (var v in this.views)
			{
				if (v != null)
				{
					v.Hide();
				}
			}

			if (this.comprehensionResultView != null)
			{
				this.comprehensionResultView.Hide();
			}

			base.Hide();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Updates the view.
		/// </summary>
		private void UpdateView()
		{
			// Nothing is built until both a controller and a prefab exist; views made on earlier
			// calls are kept and reused.
			if (this.Target == null || this.questionViewPrefab == null)
			{
				return;
			}

			foreach (var v in this.views)
			{
				if (v != null)
				{
					v.Hide();
				}
			}

			// Show all available views.
			var index = 0;
			// Question views are pooled by position, so entry N always shows question N; a null
			// question is skipped but still uses its slot, and its view keeps whatever it showed
			// before.
			for (index = 0; index < this.Target.Questions.Count(); index++)
			{
				var question = this.Target.Questions.ElementAt(index);
				if (question == null)
				{
					continue;
				}

				while (index >= this.views.Count())
				{
					// Views are only instantiated, hidden, until the pool reaches this slot (slots of
					// null questions before it too), so repeated Show calls never grow the pool past
					// the largest question count seen.
					QuestionView instance = Object.Instantiate(this.questionViewPrefab) as QuestionView;

					instance.transform.parent = (this.gridPositioner != null) ? this.gridPositioner.transform : this.transform;
					instance.transform.ResetLocal();
					instance.Hide();

					this.views.Add(instance);
				}

				// Index is shifted by one so questions are numbered from 1 for display.
				this.views[index].Show(new QuestionView.QuestionViewData(question, index + 1));
			}

			// Hide other views.
			for (var i = index; i < this.views.Count(); i++)
			{
				if (this.views[i] != null)
				{
					this.views[i].Hide();
				}
			}

			if (this.comprehensionResultView != null)
			{
				this.comprehensionResultView.Show(this.Target);
			}

			// Update layout.
			if (this.gridPositioner != null)
			{
				// Only active views are laid out, so hidden pooled views leave no gaps; the result
				// view is appended last so it always sits after the questions.
				var list =
					this.views.Where(v => v != null && v.gameObject.activeInHierarchy).Select(v => v.gameObject).ToList();

				if (this.comprehensionResultView != null)
				{
					list.Add(this.comprehensionResultView.gameObject);
				}

				this.gridPositioner.ArrangeObjects(list);
			}
		}

		#endregion
	}
}
