// Stand-in for EasyTouch: a component that watches the engine stand-in's mouse and reports a swipe.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class Gesture { }

	public class EasyTouch : MonoBehaviour
	{
		public static event Action<Gesture> On_SwipeEnd;
		// How far, in pixels, a press must move before its release to be a swipe.
		public float swipeLength = 50;
		Vector3 _PressPosition;

		void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
				_PressPosition = Input.mousePosition;
			}
			if (Input.GetMouseButtonUp(0) && (Input.mousePosition - _PressPosition).magnitude >= swipeLength)
			{
				On_SwipeEnd?.Invoke(new Gesture());
			}
		}
	}
}
