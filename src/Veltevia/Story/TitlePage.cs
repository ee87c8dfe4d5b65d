/*
 * Title page that turns its three mode buttons into PlayingMode changes: Awake maps each assigned
 * button to a mode and subscribes to its Clicked event, and a click raises the mapped mode through
 * RaisePlayingModeChanged.
 */
using System.Collections.Generic;
using UnityEngine;

using Veltevia.UI;
using UnityLibrary.Extensions;
using UnityLibrary.Debuging;

namespace Veltevia.Story
{
	public class TitlePage : Page
	{
		[SerializeField]
		private EventButton readByMyselfButton;
		[SerializeField]
		private EventButton readToMeButton;
		[SerializeField]
		private EventButton autoPlayButton;

		private Dictionary<EventButton, PlayingMode> modeDictionary = new Dictionary<EventButton, PlayingMode>();
		
		private void Awake()
		{
			if(this.Check("readByMyselfButton", readByMyselfButton))
			{
				ConnectModeSwitchButton(readByMyselfButton, PlayingMode.ReadByMyself);
			}

			// The read-to-me button is optional and is not passed to Check.
			if(readToMeButton != null)
			{
				ConnectModeSwitchButton(readToMeButton, PlayingMode.ReadToMe);
			}

			if(this.Check("autoPlayButton", autoPlayButton))
			{
				ConnectModeSwitchButton(autoPlayButton, PlayingMode.Autoplay);				
			}
		}

		private void ConnectModeSwitchButton(EventButton button, PlayingMode mode)
		{
			// The dictionary keeps one mode and one subscription per button; if one button fills
			// two fields, the first mapping wins, with ReadByMyself ahead of Autoplay.
			if (button != null && !modeDictionary.ContainsKey(button))
			{
				modeDictionary.Add(button, mode);
				button.Clicked += OnModeButtonClicked;
			}
		}

		private void OnModeButtonClicked(EventButton button)
		{
			if (modeDictionary.ContainsKey(button))
			{
				RaisePlayingModeChanged(modeDictionary[button]);
			}
		}
	}
}
