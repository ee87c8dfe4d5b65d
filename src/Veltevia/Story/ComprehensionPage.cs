using System.Collections;
using Veltevia.Story.Comprehension;
using Veltevia.Story.Comprehension.Ui;
using UnityEngine;
using UnityLibrary.Additions;
using UnityLibrary.Extensions;

namespace Veltevia.Story
{
	/// <summary>
	/// Comprehension page.
	/// </summary>
	public class ComprehensionPage : Page
	{
		#region Inspector

		[SerializeField]
		private ComprehensionView comprehensionView;

		#endregion

		#region Unity

		/// <summary>
		/// Awake this instance.
		/// </summary>
		private void Awake()
		{
			this.Check("comprehensionView", this.comprehensionView != null, LogType.Assert);
		}

		/// <summary>
		/// This function is called when the object becomes enabled and active.
		/// </summary>
		void OnEnable()
		{
			// Restarted on each enable, so the texture is created only after the page turn ends.
			this.StartCoroutine(this.SetDrawingTexture());
		}

		/// <summary>
		/// This function is called when the behaviour becomes disabled.
		/// </summary>
		void OnDisable()
		{
			if (Camera.main == null)
			{
				return;
			}

			// Camera.main may already be gone during shutdown, hence the checks before disabling
			// drawing.
			Drawing drawing = Camera.main.GetComponent<Drawing>();
			if (drawing != null)
			{
				drawing.Disable();
			}
		}

		/// <summary>
		/// Sets the drawing texture.
		/// </summary>
		public IEnumerator SetDrawingTexture()
		{
			while (!PageController.Instance.PageTurning.Ended)
			{
				yield return null;
			}

			// Assumes the main camera carries a Drawing component once the page turn ends.
			Camera.main.GetComponent<Drawing>().CreateTexture(true);
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Sets the active.
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		public override void SetActive(bool active)
		{
			base.SetActive(active);

			if (this.comprehensionView == null)
			{
				return;
			}

			if (active)
			{
				// Questions are refreshed before the view reads them, so the page shows current
				// data each time it becomes active.
				ComprehensionController.Instance.UpdateQuestions();

				this.comprehensionView.Show(ComprehensionController.Instance);
			}
			else
			{
				this.comprehensionView.Hide();
			}
		}
		#endregion
	}
}
