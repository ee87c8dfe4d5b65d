/*
 * Keeps the story scene's top menu bar in step with page navigation. Awake subscribes to the
 * PageController singleton's HasPrevious and HasNext events, which report whether a previous or
 * next page exists. Each handler stores its flag and redraws only when the flag changes.
 * UpdateTopMenuBar maps the two flags to which buttons and background are shown and how the bar is
 * aligned, and OnDestroy removes both handlers.
 */
using UnityEngine;

using Veltevia.UI;
using UnityLibrary.Additions;
using UnityLibrary.Extensions;

namespace Veltevia.Story
{
    public class StoryTopMenuBarController : MonoBehaviour
    {
        [SerializeField]
        private TopMenuBar topMenuBar;

        [SerializeField]
        private MenuItem prevPageItem;

        [SerializeField]
        private MenuItem nextPageItem;

        [SerializeField]
        private MenuItem homeItem;

        [SerializeField]
        private MenuItem tipsItem;

        [SerializeField]
        private MenuItem pagesItem;

        [SerializeField]
        private GameObject background;

        private PageController pageController;

        /// <summary>
        /// Both start false, so the bar that Awake shows has only the home button, centered, until
        /// the events report otherwise.
        /// </summary>
        private bool hasPrevPage = false;
        private bool hasNextPage = false;

        private void Awake()
        {
            this.Check("topMenuBar", topMenuBar != null);

            this.Check("prevPageItem.Button", prevPageItem.Button != null);
            this.Check("prevPageItem.Command", prevPageItem.Command != null);

            this.Check("nextPageItem.Button", nextPageItem.Button != null);
            this.Check("nextPageItem.Command", nextPageItem.Command != null);

            this.Check("homeButton.Button", homeItem.Button != null);
            this.Check("homeButton.Command", homeItem.Command != null);

            this.Check("tipsButton.Button", tipsItem.Button != null);
            this.Check("tipsButton.Command", tipsItem.Command != null);

            this.Check("pagesItem.Button", pagesItem.Button != null);
            this.Check("pagesItem.Command", pagesItem.Command != null);

            this.Check("background", background != null);

            pageController = MonoBehaviourSingletone<PageController>.Instance;
            pageController.HasPrevious += OnHasPreviousPage;
            pageController.HasNext += OnHasNextPage;

            prevPageItem.Init();
            nextPageItem.Init();
            homeItem.Init();
            tipsItem.Init();
            pagesItem.Init();

            UpdateTopMenuBar();
        }

        private void OnDestroy()
        {
            // Unsubscribing keeps the PageController from calling this component after it is
            // destroyed.
            pageController.HasPrevious -= OnHasPreviousPage;
            pageController.HasNext -= OnHasNextPage;
        }

		private TopMenuBar TopMenuBar
		{
			get
			{
				return topMenuBar;
			}
		}

        public void OnHasPreviousPage(bool has)
        {
			// Repeated reports of the same value do not rebuild the bar.
			if (hasPrevPage != has)
			{
                hasPrevPage = has;
                OnPageChanged();
			}
        }

        public void OnHasNextPage(bool has)
        {
			if (hasNextPage != has)
			{
                hasNextPage = has;
                OnPageChanged();
			}
        }

        public void OnPageChanged()
        {
            UpdateTopMenuBar();
        }

        private void UpdateTopMenuBar()
        {
            if (TopMenuBar == null)
            {
                return;
            }

			// First page, with a next page but no previous one: the whole bar is hidden.
			if (hasNextPage && !hasPrevPage)
			{
                TopMenuBar.gameObject.SetActive(false);
			}
			else
			{
                // Remaining cases: a middle page shows everything; the last page (previous, no
                // next) shows previous and home only; with neither flag only home shows.
                TopMenuBar.gameObject.SetActive(true);
				if(prevPageItem != null)
				{
					prevPageItem.Button.gameObject.SetActive(hasPrevPage);
				}
				
				if(nextPageItem != null)
				{
					nextPageItem.Button.gameObject.SetActive(hasNextPage);
				}
				
				if(homeItem != null)
				{
					homeItem.Button.gameObject.SetActive(true);
				}
				
				if(tipsItem != null)
				{
					// Tips, pages and background appear only on middle pages that have both
					// neighbours.
					tipsItem.Button.gameObject.SetActive(hasNextPage && hasPrevPage);
				}
				
				if(pagesItem != null)
				{
					pagesItem.Button.gameObject.SetActive(hasNextPage && hasPrevPage);
				}
				
				if(background != null)
				{
					background.SetActive(hasPrevPage && hasNextPage);
				}

				if(background != null)
				{
					background.SetActive(hasPrevPage && hasNextPage);
				}

				if(TopMenuBar != null)
				{
					// Right alignment whenever a next page exists, which here means middle pages;
					// the last page and the no-pages case are centered.
					TopMenuBar.Reposition(hasNextPage? HorizontalAlignment.Right : HorizontalAlignment.Middle);
				}
			}
        }
    }
}
