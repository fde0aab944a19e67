/*
 * Holds the label, input field and accept button of one cheat entry as public fields.
 */
using UnityEngine;

namespace UI.NScreens.NCheatsScreen
{
	public class CheatItemTemplate : MonoBehaviour
	{
		public UILabel                                                               title;
		public UIInput                                                               input;
		public UIButton                                                              buttonAccept;
	}
}
