/*
 * Converts the Horizontal axis, the mouse scroll wheel and left-button or touch drags into
 * TurnForward and TurnBackward events. Touches act as the mouse through simulateMouseWithTouches.
 */
using System;
using UnityEngine;

using UnityLibrary.Additions;

namespace Veltevia.Story
{
	public class StoryInputController : MonoBehaviour {
		
		private enum InputSource {
			None, MouseLeftButton
		}
		
		private const string InputHorizontal = "Horizontal";
		private const string MouseScrollWheelAxis = "Mouse ScrollWheel";

		private const int LeftMouseButtonIndex = 0;

		public event Action TurnForward;
		public event Action TurnBackward;

		[SerializeField]
		private bool mouseScrollEnabled = true;
		[SerializeField]
		private float shiftScale =0.2f;

		private InputSource inputSource;
		
		private const float MouseScrollWheelDencity = 0.01f;
		
		private Vector2 touchPos = Vector2.zero;
		private int touchCount = 0;
		
		void Awake()
		{
			Input.simulateMouseWithTouches = true;
		}

		void OnEnable()
		{
			inputSource = InputSource.None;
		}


		void Update()
		{
			if(Input.GetButton(InputHorizontal))
			{
				// A positive axis turns forward, and this fires on every frame the button is held.
				EmitTurning((Input.GetAxisRaw(InputHorizontal) > 0));
			}
			
			if(mouseScrollEnabled == true && Input.anyKey == false && Mathf.Abs(Input.GetAxis(MouseScrollWheelAxis)) > MouseScrollWheelDencity)
			{
				// Scrolling down turns forward, and only while no key is held.
				EmitTurning((Input.GetAxis(MouseScrollWheelAxis) < 0));
			}
			if(inputSource == InputSource.None && Input.GetMouseButtonDown(LeftMouseButtonIndex) == true)
			{
				inputSource = InputSource.MouseLeftButton;
				touchPos = Input.mousePosition;
				touchCount = Input.touchCount;
			}
			else if(inputSource == InputSource.MouseLeftButton)
			{
				if(Input.GetMouseButtonUp(LeftMouseButtonIndex) || Input.GetMouseButton(LeftMouseButtonIndex))
				{
					// A change in finger count moves the drag anchor, so adding or lifting a
					// finger does not count as a swipe.
					if (touchCount != Input.touchCount)
					{
						touchPos = Input.mousePosition;
						touchCount = Input.touchCount;
					}
						
					// With a screen 1000 pixels wide and shiftScale 0.2, a drag of 200 pixels
					// turns the page; dragging left turns forward.
					if(Mathf.Abs(touchPos.x - Input.mousePosition.x) >= Screen.width*shiftScale)
					{
						EmitTurning((touchPos.x > Input.mousePosition.x));
					}
					else if(Input.GetMouseButtonUp(LeftMouseButtonIndex) == true)
					{
						inputSource = InputSource.None;
					}
				}
			}
		}
		
		
		private void EmitTurning(bool forward)
		{
			if(forward == true)
			{
				EventSender.SendEvent(TurnForward);
			}
			else
			{
				EventSender.SendEvent(TurnBackward);
			}
			
			// Resetting the source means one drag emits one turn, and a new press is needed for
			// the next.
			inputSource = InputSource.None;
		}
	}
}
