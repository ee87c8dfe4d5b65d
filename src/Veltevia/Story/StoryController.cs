/*
 * Sets up one story scene. Awake builds the page path list for the current letter and hands it to
 * the page controller. It also wires keyboard, mouse and touch turns, thumbnail clicks and the
 * hiding of the tips page on each page change. The title clip plays the first time page 0 is
 * activated and stops when page 0 is left.
 */
using UnityEngine;
using System.Collections.Generic;
using Veltevia.Story.Ui;
using UnityLibrary.Additions;
using UnityLibrary.Extensions;
using UnityLibrary.Effects;
using Veltevia.UI;
using System;

namespace Veltevia.Story
{
	[RequireComponent(typeof(AudioSource))]
	public class StoryController : MonoBehaviourSingletone<StoryController>
	{
		[SerializeField]
		private StoryInputController storyInputController;
		[SerializeField]
		private PageScrollView pageScrollView;
		[SerializeField]
		private TipsPage tipsPage;
		
		private IPageController pageController;

		private AudioClip titleAudioClip;
		private bool titleAudioPlayed = false;
		
		[SerializeField]
		private string titleAudioName = "title";
		[SerializeField]
		private int pageCount = 9;
		[SerializeField]
		private string pagePathTemplate = "Letters/{0}/Story/Pages/Page{1}";
		[SerializeField]
		private string titleAudioPathTemplate = "Letters/{0}/Story/Audio/{1}";
		
		void Awake()
		{
			InitSingletone(this);
			pageController = PageController.Instance;
			
			pageController.PageDeactivating += new Action<IPage, int>(OnPageDeactivating);
			pageController.PageActivated += new Action<IPage, int>(OnPageActivated);
			this.Check("pagePathTemplate", !string.IsNullOrEmpty(pagePathTemplate), LogType.Assert);
			this.Check("introClipPathTemplate", !string.IsNullOrEmpty(titleAudioPathTemplate), LogType.Assert);
			
			if(this.Check("storyInputController", storyInputController != null, LogType.Assert) == true)
			{
				storyInputController.TurnForward += new Action(OnInputTurnForward);
				storyInputController.TurnBackward += new Action(OnInputTurnBackward);
			}
			if(this.Check("pageScrollView", pageScrollView != null, LogType.Assert) == true)
			{
				pageScrollView.Clicked += new Action<int>(pageController.GotoPage);
				pageScrollView.Hide();
			}
			if(this.Check("tipsPage", tipsPage != null, LogType.Assert) == true)
			{
				// The tips page is hidden on every page deactivation, in any direction.
				pageController.PageDeactivating += ((IPage p, int i) => {
					tipsPage.Hide();
				});
			}
			
			this.Check("audio", audio != null, LogType.Assert);
			
			this.Check("titleAudioPathTemplate", !string.IsNullOrEmpty(titleAudioPathTemplate), LogType.Assert);
			CreatePagePathList();
		}
		
		private void CreatePagePathList()
		{
			// Only the first character of CurrentLetter is used; for a letter starting with B the
			// first page path becomes Letters/B/Story/Pages/Page0.
			string letter = SceneManager.Instance.CurrentLetter.Substring(0,1);
			titleAudioClip = Resources.Load<AudioClip>(string.Format(titleAudioPathTemplate, letter, titleAudioName));
			var pathList = new List<string>();
			// The loop includes pageCount, so the default of 9 yields ten paths, Page0 to Page9.
			for(int i = 0; i <= pageCount; i++ )
			{
				pathList.Add(string.Format(pagePathTemplate, letter, i));
			}
			pageController.SetPagePathList(pathList);
		}
		
		private void OnPageActivated(IPage page, int index)
		{
			// titleAudioPlayed makes the title clip play only once for this object's lifetime,
			// even when page 0 is shown again.
			if(index == 0 && titleAudioPlayed == false && 
			   audio != null && titleAudioClip != null)
			{
				audio.Stop();
				audio.clip = titleAudioClip;
				audio.Play();
				titleAudioPlayed = true;
			}
		}

		private void OnPageDeactivating(IPage page, int index)
		{
			if(page != null && pageScrollView != null)
			{
				pageScrollView.Hide();
			}
			
			if(index == 0 && audio != null && audio.isPlaying == true)
			{
				audio.Stop();
			}
		}

		private void ShowPages(DelegateCommand sender)
		{
			pageScrollView.Show(pageController);
		}

		private void OnInputTurnForward()
		{
			// Turns are ignored while the thumbnail view or the tips page is visible.
			if(pageScrollView != null && pageScrollView.gameObject.activeInHierarchy == true)
			{
				return;
			}
			
			if(tipsPage != null && tipsPage.gameObject.activeInHierarchy == true)
			{
				return;
			}
			pageController.GotoNextPage();
		}

		private void OnInputTurnBackward()
		{
			if(pageScrollView != null && pageScrollView.gameObject.activeInHierarchy == true)
			{
				return;	
			}
			
			if(tipsPage != null && tipsPage.gameObject.activeInHierarchy == true)
			{
				return;
			}
			pageController.GotoPrevPage();
		}
	}
}
