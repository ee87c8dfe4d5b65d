/*
 * Shows a scrollable strip of page thumbnails for an IPageController. Show rebuilds the strip,
 * reusing PageView instances and creating more as needed. It hides spares, lays out the grid and
 * centres on the current page after the frame ends. Clicking a thumbnail hides the strip and
 * raises Clicked with that page's index.
 */
using System.Linq;
using UnityEngine;
using Veltevia.Story;
using Veltevia.Ui;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityLibrary.Additions;
using UnityLibrary.Extensions;

namespace Veltevia.Story.Ui
{
	public class PageScrollView : View<IPageController>
	{
		public event Action<int> Clicked;

		[SerializeField]
		private PageView pageViewPrefab;
		[SerializeField]
		private UIGrid grid;
		[SerializeField]
		private UIScrollView scrollView;
		[SerializeField]
		private UICenterOnChild centerOnChild;
		
		private List<PageView> views = new List<PageView>();
		[SerializeField]
		private string atlasPathTemplate = "Letters/{0}/Story/Atlases/{0}_Story_Thumbnails";
		private UIAtlas scrollAtlas;

		protected override void Awake()
		{
			base.Awake();
			this.Check("pageViewPrefab", pageViewPrefab, LogType.Assert);
			this.Check("grid", grid, LogType.Assert);
			this.Check("scrollView", scrollView, LogType.Assert);
			this.Check("centerOnChild", centerOnChild, LogType.Assert);
			this.Check("atlasPath", !string.IsNullOrEmpty(atlasPathTemplate),LogType.Assert);
			// The full CurrentLetter fills both placeholders of the atlas path.
			string atlasPath = string.Format(atlasPathTemplate, SceneManager.Instance.CurrentLetter);
			scrollAtlas = Resources.Load<UIAtlas>(atlasPath);
			this.Check("Atlas no found", scrollAtlas,LogType.Assert);
		}

		public override void Show(IPageController data)
		{
			base.Show(data);
			if (Target != null)
			{
				UpdateView();
			}
		}

		public override void Hide()
		{
			base.Hide();
		}
		
		private void UpdateView()
		{
			if (Target == null)
				return;

			if (pageViewPrefab == null)
				return;
			
			int pageIndex = 0;
			// Page 0 gets no thumbnail. With PageCount 10, views 0 to 8 show pages 1 to 9 out of
			// 9, and view i is highlighted when i + 1 is the current page.
			for(pageIndex = 0; pageIndex < Target.PageCount-1; pageIndex += 1)
			{
				if (pageIndex >= views.Count())
				{
					PageView view = Instantiate(pageViewPrefab) as PageView;
					if(view != null)
					{
						view.transform.parent = grid != null ? grid.transform : transform;
						view.transform.ResetLocal();
						
						view.Clicked += OnViewClicked;
						
						views.Add(view);
					}
				}
				
				views[pageIndex].Show(new PageView.PageViewData(pageIndex+1, Target.PageCount -1, (pageIndex + 1) == Target.CurrentPageIndex, scrollAtlas));
			}
			// After the loop pageIndex equals PageCount - 1, or 0 for an empty list, so views left
			// from a longer list are hidden.
			for(int i = pageIndex ; i < views.Count(); i++)
			{
				if(views[i] != null)
				{
					views[i].Hide();
				}
			}
			if(grid != null)
			{
				grid.Reposition();
			}
			
			if(scrollView != null)
			{
				scrollView.ResetPosition();
			}
			
			StopAllCoroutines();
			StartCoroutine(DelayedCenterOn());
		}

		private IEnumerator DelayedCenterOn()
		{
			yield return new WaitForEndOfFrame();
			// Thumbnail i stands for page i + 1, so on page 0 the strip is not centred.
			if (Target != null && centerOnChild != null &&
			    Target.CurrentPageIndex > 0 && Target.CurrentPageIndex - 1 < views.Count())
			{
				centerOnChild.CenterOn(views[Target.CurrentPageIndex - 1].transform);
			}
		}
		
		private void OnViewClicked(int pageIndex)
		{
			Hide();
			EventSender.SendEvent(Clicked, pageIndex);
		}
		
		private void OnClick()
		{
			Hide();
		}
	}
}
