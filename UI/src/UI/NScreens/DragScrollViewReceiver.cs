/*
 * Forwards press, drag and scroll input to every scroll view in its serialized list, so that one
 * drag area moves several views together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.NScreens
{
	public class DragScrollViewReceiver : MonoBehaviour
	{
		[SerializeField] private List<UIScrollView> _scrollViews;

		public virtual void Press(bool pressed)
		{
			_scrollViews.ForEach(s => s.Press(pressed));
		}

		public virtual void Drag()
		{
			_scrollViews.ForEach(s => s.Drag());
		}

		public virtual void Scroll(float delta)
		{
			_scrollViews.ForEach(s => s.Scroll(delta));
		}
	}
}
