/*
 * Parameters that open the chat moderation sub-screen as a subwindow for a given contact.
 */
using QUATELOR.Screens;
using SA.Messenger.Models;

namespace UI.NSubScreens.NChatModerationSubScreen
{
	public class NChatModerationSubScreenParameters : AbstractScreenParameters
	{
		public BasicContact Contact;

		public override ScreenClass Class
		{
			get
			{
				return ScreenClass.Subwindow;
			}
		}

		protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
		{
			NChatModerationSubScreenParameters nChatModerationSubScreenParameters = screenParameters as NChatModerationSubScreenParameters;
			if (nChatModerationSubScreenParameters == null)
			{
				return ScreenParametersCompareResult.I_HAVE_OTHER_TYPE;
			}
			// A parameter of the same type whose Contact differs by != is reported as more
			// detailed; the same contact is reported as equal.
			return (nChatModerationSubScreenParameters.Contact != Contact) ? ScreenParametersCompareResult.I_AM_MORE_DETAILED : ScreenParametersCompareResult.I_AM_EQUAL;
		}
	}
}
