/*
 * Shows a row of answer markers for an IComprehensionController, one per shown question, redrawn
 * on each Changed event while the view is showing. Markers are created from the prefab as needed
 * and kept for reuse; extra ones are hidden, and the grid positioner lays out the active ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Veltevia.UI;
using Veltevia.Ui;
using UnityLibrary.Extensions;

namespace Veltevia.Story.Comprehension.Ui
{
    public class ComprehensionResultView : View<IComprehensionController>
    {
        [SerializeField]
        private AnswerStateView answerStateViewPrefab;

        [SerializeField]
        private GridPositioner gridPositioner;

        private List<AnswerStateView> views = new List<AnswerStateView>();

        protected override void Awake()
        {
            base.Awake();

            MonoBehaviourExtensions.Check(this, "answerStateViewPrefab", answerStateViewPrefab != null, LogType.Warning);
            MonoBehaviourExtensions.Check(this, "gridPositioner", gridPositioner != null, LogType.Warning);
        }

        public override void Show(IComprehensionController data)
        {
            base.Show(data);

            if (Target != null)
            {
                Target.Changed += UpdateView;
                UpdateView();
            }
        }

        public override void Hide()
        {
            if (Target != null)
            {
                // Removes the handler added in Show, so a hidden view is no longer redrawn.
                Target.Changed -= UpdateView;
            }

            base.Hide();
        }

        private void UpdateView()
        {
            if (Target == null)
            {
                return;
            }

            if (answerStateViewPrefab == null)
            {
                return;
            }


            // Markers are filled by count, not by position: with 3 questions and only the last
            // solved, the first marker shows Solved.
            int solvedCount = Target.Questions.Count(q => q != null && q.State == CheckingState.Solved);
            int i = 0;
            for (i = 0; i < Target.Questions.Count(); i++)
            {
                if (i >= this.views.Count())
                {
                    AnswerStateView view = Instantiate(answerStateViewPrefab) as AnswerStateView;
                    view.transform.parent = gridPositioner != null ? gridPositioner.transform : transform;
                    view.transform.ResetLocal();

                    views.Add(view);
                }

                // Show on the marker returns early when its state is unchanged, so repeated
                // updates do not re-spin checkmarks.
                views[i].Show(new AnswerStateView.AnswerStateViewData(i < solvedCount ? CheckingState.Solved : CheckingState.Undefined));
            }

            for (int j = i; j < this.views.Count(); j++)
            {
                if (views[j] != null)
                {
                    views[j].Hide();
                }
            }

            if (gridPositioner != null)
            {
                // Only markers active in the hierarchy are passed to the positioner.
                gridPositioner.ArrangeObjects(views.Where(v => v != null && v.gameObject.activeInHierarchy).Select(v => v.gameObject));
            }
        }
    }
}
