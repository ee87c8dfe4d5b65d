/*
 * Shows one answer marker with a checkmark for a Solved state, skipping Show when the state has
 * not changed.
 */
using System;
using UnityEngine;
using UnityLibrary.Extensions;
using Veltevia.Ui;

namespace Veltevia.Story.Comprehension.Ui
{
    public class AnswerStateView : View<AnswerStateView.AnswerStateViewData>
    {
        [SerializeField]
        private GameObject checkmark;

        protected override void Awake()
        {
            base.Awake();

            MonoBehaviourExtensions.Check(this, "checkmark", checkmark != null, LogType.Warning);
        }

        public override void Show(AnswerStateViewData data)
        {
            if (data != null && Target != null)
            {
                // Same state as already shown: returning here keeps the checkmark from getting
                // another random turn.
                if (Target.State == data.State)
                {
                    return;
                }
            }

            base.Show(data);

            UpdateView();
        }

        private void UpdateView()
        {
            if (checkmark != null)
            {
                checkmark.SetActive(Target != null && Target.State == CheckingState.Solved);

                // Range on ints excludes the maximum, so each redraw adds a whole-degree turn from
                // -15 to 14, whether the checkmark is shown or hidden.
                float randomTurn = UnityEngine.Random.Range(-15, 15);
                checkmark.transform.localEulerAngles += Vector3.forward * randomTurn;
            }
        }

        public class AnswerStateViewData
        {
            public AnswerStateViewData(CheckingState state)
            {
                this.State = state;
            }

            public CheckingState State { get; private set; }
        }
    }
}
