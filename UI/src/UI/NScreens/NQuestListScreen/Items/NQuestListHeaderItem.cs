/*
 * Empty marker; the switch row's type check uses it to spot headers.
 */
using UnityEngine;

namespace UI.NScreens.NQuestListScreen.Items
{
	public class NQuestListHeaderItem : MonoBehaviour
	{
	}
}
