/*
 * Empty component type with no fields or methods.
 */
using UnityEngine;

namespace UI.NScreens
{
	public class LanguageItem : MonoBehaviour
	{

	}
}
