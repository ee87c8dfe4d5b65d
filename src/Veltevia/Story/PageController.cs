/*
 * Keeps the list of story pages and which one is shown. Every page change goes through the
 * CurrentPageIndex setter, which runs a coroutine that raises PageDeactivating, waits for the turn
 * animation to accept the request, swaps the active page, moves the camera onto it, starts
 * narration and then raises PageActivated, HasPrevious and HasNext. Pages are instantiated from
 * Resources paths only in a window around the current index. A change to an index outside the list
 * is ignored, so SetPagePathList must fill the list before Start asks for page 0.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityLibrary.Additions;
using UnityLibrary.Extensions;

namespace Veltevia.Story
{
	public class PageController : MonoBehaviourSingletone<PageController>, IPageController
	{
		public event Action<bool> HasNext;
		public event Action<bool> HasPrevious;

		public event Action<IPage, int> PageActivated;
		public event Action<IPage, int> PageDeactivating;

		public PageTurning PageTurning { get { return pageTurning; } }

		private List<Page> pages = new List<Page>();
		private List<string> pagePaths = new List<string>();
		[SerializeField]
		private int adjacentPagesCount = 1;
		/// <summary>
		/// -1 means no page has been shown yet, so the first change skips deactivation and the turn
		/// animation.
		/// </summary>
		private int currentPageIndex = -1;
		private PlayingMode playingMode = PlayingMode.ReadToMe;
		private const PlayingMode defaultPlayingMode = PlayingMode.ReadToMe;
		[SerializeField]
		private UIGrid grid;
		[SerializeField]
		private Transform cameraTransform;
		[SerializeField]
		private PageTurning pageTurning;
		private bool screenSleepEnabled = false;
		private bool initialSleep = false;
		private void Awake()
		{
			InitSingletone(this);
			this.Check("grid", grid != null, LogType.Assert);
			this.Check("cameraTransform", cameraTransform != null, LogType.Assert);
			if (this.Check("pageTurning", pageTurning != null, LogType.Assert) == true)
			{
				// After each turn this keeps only the window around the new page, so once a turn
				// is done at most 2 * adjacentPagesCount + 1 pages remain instantiated.
				pageTurning.Finished += () => {
					LoadPages(CurrentPageIndex, adjacentPagesCount, true);
				};
			}
		}

		void Start()
		{
			initialSleep = SceneManager.Instance.ScreenSleep;
			GotoHomePage();
		}

		void OnDestroy()
		{
			SceneManager.Instance.ScreenSleep = initialSleep;
		}

		private IPage CurrentPage { get { return Page(currentPageIndex); } }
		private IPage Page(int index)
		{
			return index >= 0 && index < pages.Count ?
				pages[index] :
				null;
		}
		
		private bool PageIndexValid(int pageIndex)
		{
			return pageIndex >= 0 && pageIndex < pages.Count;
		}
		
		private IEnumerator DelayedSetPage(int value)
		{
			if(PageIndexValid(value) == true && value != currentPageIndex)
			{
				if(CurrentPage != null)
				{
					EventSender.SendEvent(PageDeactivating, CurrentPage, CurrentPageIndex);
					// If a turn is still running, NextPage returns false and this request is
					// dropped with the old page still active; the argument is true when moving to
					// a lower index.
					yield return new WaitForEndOfFrame();
					if(pageTurning.NextPage(value < currentPageIndex) == false)
						yield break;
					SetPageActive(currentPageIndex, false);
				}
				// A jump outside the loaded window loads the target's neighbours without
				// destroying anything; unloading waits for the turn's Finished handler.
				if(Page(value) == null)
				{
					LoadPages(value, adjacentPagesCount, false);
				}
					
				var prevPageIndex = currentPageIndex;
				currentPageIndex = value;
				SetPageActive(currentPageIndex, true);

				if(cameraTransform != null && CurrentPage != null)
				{
					cameraTransform.position = new Vector3(CurrentPage.Transform.position.x, CurrentPage.Transform.position.y, cameraTransform.position.z);
				}

				// Coming back to page 0 from another page resets the playing mode; the very first
				// show, with prevPageIndex -1, keeps it.
				if(CurrentPage!= null && currentPageIndex == 0 && prevPageIndex >= 0)
				{
					playingMode = defaultPlayingMode;
				}
				
				// Narration starts only when moving forward. Autoplay passes GotoNextPage as the
				// callback so pages follow one another, ReadToMe plays without a callback, and any
				// other mode leaves the page silent.
				if(CurrentPage != null && currentPageIndex > prevPageIndex)
				{
					if(playingMode == PlayingMode.Autoplay)
					{
						CurrentPage.Play(GotoNextPage);
					}
					else if(playingMode == PlayingMode.ReadToMe)
					{
						CurrentPage.Play(null);
					}
				}
				
				EventSender.SendEvent(PageActivated, CurrentPage, CurrentPageIndex);
				EventSender.SendEvent(HasPrevious, currentPageIndex > 0);
				EventSender.SendEvent(HasNext, currentPageIndex < pages.Count-1 && currentPageIndex >= 0);
			}
		}

		public int CurrentPageIndex
		{
			get { return currentPageIndex; }
			private set 
			{
				// This also cancels a pending DelayedGotoNextPage. Because currentPageIndex
				// changes only after the turn is accepted, two quick GotoNextPage calls both add 1
				// to the old index.
				StopAllCoroutines();
				StartCoroutine(DelayedSetPage(value));
			}
		}

		private IEnumerator DelayedGotoNextPage(float delay)
		{
			yield return new WaitForSeconds(delay);
			GotoNextPage();
		}

		/// <summary>
		/// Example with adjacentPagesCount 1 and pageIndex 4: with destroyOther, pages other than
		/// 3, 4 and 5 are unsubscribed and destroyed, and their slots go back to null. Empty slots
		/// 3 to 5 are then instantiated, parented to the grid and left inactive.
		/// </summary>
		private void LoadPages(int pageIndex, int adjacentPagesCount, bool destroyOther = false)
		{
			if(destroyOther)
			{
				bool pagesUnloaded = false;
				for(int i = 0; i < pages.Count; i++)
				{
					if(i < pageIndex - adjacentPagesCount || i > pageIndex + adjacentPagesCount)
					{
						if(pages[i] != null)
						{
							pages[i].PlayingModeChanged -= OnPlayingModeChanged;
							Destroy(pages[i].gameObject);
							pages[i] = null;
							pagesUnloaded = true;
						}
					}
				}
				
				if(pagesUnloaded)
				{
					Resources.UnloadUnusedAssets();
				}
			}
			
			for(int i = 0; i < pages.Count; i++)
			{
				if(i >= pageIndex - adjacentPagesCount && i <= pageIndex + adjacentPagesCount && pages[i] == null)
				{
					pages[i] = InstatniatePrefab<Page>(pagePaths[i]);
					if(pages[i] != null)
					{
						pages[i].PlayingModeChanged += OnPlayingModeChanged;
						pages[i].transform.parent = grid != null ? grid.transform : transform;
						pages[i].transform.ResetLocal();
						SetPageActive(i, false);
					}
				}
			}
			
			if(grid != null)
			{
				grid.Reposition();
			}
		}

		private void OnPlayingModeChanged(PlayingMode newPlayingMode)
		{
			playingMode = newPlayingMode;
			GotoNextPage();
		}

		private void SetPageActive(int index, bool active)
		{
			var page = Page(index);
			if(page != null)
			{
				page.SetActive(active);
			}
		}

		public void GotoNextPage()
		{
			CurrentPageIndex += 1;
		}

		public void GotoPrevPage()
		{
			CurrentPageIndex -= 1;
		}

		public void GotoHomePage()
		{
			CurrentPageIndex = 0;
		}

		public void GotoPage(int pageIndex)
		{
			CurrentPageIndex = pageIndex;
		}

		/// <summary>
		/// Null or empty paths are skipped, so page indices count only the kept paths.
		/// </summary>
		public void SetPagePathList(List<string> pathList)
		{
			pagePaths.Clear();
			pages.Clear();
			foreach(var path in pathList)
			{
				if(string.IsNullOrEmpty(path) == false)
				{
					pagePaths.Add(path);
					pages.Add(null);
				}
			}
		}

		public int PageCount { get { return pages.Count; } }

		public static T InstatniatePrefab<T>(string path) where T : UnityEngine.Object
		{
			T prefab = Resources.Load<T>(path);
			if(prefab != null)
			{
				return UnityEngine.Object.Instantiate(prefab) as T;
			}
			
			Debug.LogWarning(string.Format("Failed to load resource '{0}'", path));
			return null;
		}

		public void SetScreenSleep(bool enabled)
		{
			SceneManager.Instance.ScreenSleep = enabled;
			if(enabled)
			{
				SceneManager.Instance.ResetScreenSleep();
			}
		}
	}
}
