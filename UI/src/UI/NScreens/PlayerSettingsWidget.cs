/*
 * Defines a MonoBehaviour component that declares no members.
 */
using Core;
using UnityEngine;

namespace UI.NScreens
{
    public class PlayerSettingsWidget : MonoBehaviour
    {
		
    }
}
