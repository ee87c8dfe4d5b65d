/*
 * One page thumbnail. PageViewData carries the 1-based page number, the page total, whether it is
 * the current page and the sprite atlas. Show tints the border with the current letter's dark
 * colour and picks the sprite named from the page number, falling back to the icon's original
 * sprite. It writes the number label and shows the border only for the current page. A click
 * raises Clicked with the page number, which equals the page controller's index.
 */
using Veltevia.Story;
using Veltevia.Ui;
using System;
using UnityEngine;
using UnityLibrary.Additions;
using UnityLibrary.Extensions;

namespace Veltevia.Story.Ui
{
	public class PageView : View<PageView.PageViewData>
	{
		public event Action<int> Clicked;

        public class PageViewData
		{
			public PageViewData(int pageIndex, int pageCount, bool isActive, UIAtlas scrollAtlas)
			{
				PageIndex = pageIndex;
				IsActive = isActive;
				PageCount = pageCount;
				Atlas = scrollAtlas;
			}

			public int PageIndex { get; private set; }
			public int PageCount { get; private set; }
			public bool IsActive { get; private set; }
			public UIAtlas Atlas { get; private set; }
		}

		[SerializeField]
		private UILabel label;
		[SerializeField]
		private UISprite icon;
		[SerializeField]
		private UISprite border;
		/// <summary>
		/// Page 3 of 9 gives the label 03/09.
		/// </summary>
		[SerializeField]
		private string pageTemplate = "{0:00}/{1:00}";
		[SerializeField]
		private string spriteNameTemplate = "p{0}";
		
		/// <summary>
		/// Both defaults are replaced in Awake by the values set on the icon and border.
		/// </summary>
		private string defaultIcon = string.Empty;
		private Color defaultBorderColor = Color.green;
		
		protected override void Awake()
		{
			base.Awake();
			this.Check("label", label, LogType.Assert);
			this.Check("icon", icon, LogType.Assert);
			this.Check("pageTemplate", !string.IsNullOrEmpty(pageTemplate), LogType.Assert);
			this.Check("spriteNameTemplate", !string.IsNullOrEmpty(spriteNameTemplate), LogType.Assert);
			
			if (this.Check("border", border, LogType.Assert) == true)
			{
				defaultBorderColor = border.color;
			}
			
			if (icon != null)
			{
				defaultIcon = icon.spriteName;
			}
		}
		
		public override void Show(PageView.PageViewData data)
		{
			base.Show(data);
			if (Target != null)
			{
				if(border != null)
				{
					var letterData = SceneManager.Instance.GetLetterProperty(SceneManager.Instance.CurrentLetter);
					border.color = letterData != null ? letterData.DarkColor : defaultBorderColor;
				}
				
				if(Target.Atlas != null && icon != null)
				{
					icon.atlas = Target.Atlas;
					icon.SetSprite(string.Format(spriteNameTemplate, Target.PageIndex), defaultIcon);
				}
				
				if (label != null)
				{
					label.SetLabel(string.Format(pageTemplate, Target.PageIndex, Target.PageCount));
				}

				if (border != null)
				{
					border.gameObject.SetActive(Target.IsActive);
				}
			}
		}
		
		private void OnClick()
		{
			// A view that was never shown has no data and raises nothing.
			if (Target == null)
				return;
			
			EventSender.SendEvent(Clicked, Target.PageIndex);
		}
	}
}
