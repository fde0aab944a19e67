/*
 * Always-available context menu entry with a fixed title key. It runs whatever handler the caller
 * assigned to OnClickHandler and does nothing if none is set.
 */
using System;
using UI.NScreens.NMccScreen.Widgets;
using UI.NStandalones;

namespace UI.NScreens
{
	public class ReportsReadAllOption : BaseContextMenuOption
	{
		public override string OptionTitle
		{
			get { return "reportsscreen_read_all"; }
		}

		public override bool OptionIsAvailable
		{
			get { return true; }
		}

		public Action OnClickHandler { get; set; }
		
		public override void Setup(object model) {}
		
		protected override bool OnOptionAvailableAndPressed()
		{
			OnClickHandler?.Invoke();
			return true;
		}
	}
}
