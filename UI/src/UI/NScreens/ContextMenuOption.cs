/*
 * Context menu entry whose title and availability are fixed at construction and whose press runs
 * the supplied callback; Setup ignores the model.
 */
using System;
using UI.NScreens.NMccScreen.Widgets;
using UI.NStandalones;

namespace UI.NScreens
{
	public class ContextMenuOption : BaseContextMenuOption
	{
		private readonly Action _onClick;
		
		public ContextMenuOption(string title, bool isAvailable, Action onClick)
		{
			OptionTitle = title;
			OptionIsAvailable = isAvailable;
			_onClick = onClick;
		}

		public override string OptionTitle { get; }
		public override bool OptionIsAvailable { get; }

		public override void Setup(object model)
		{
			
		}

		protected override bool OnOptionAvailableAndPressed()
		{
			// A null callback is skipped, and true is returned either way.
			_onClick?.Invoke();
			return true;
		}
	}
}
