/*
 * Empty MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace UI.NScreens.LeagueScreen
{
    public class LeaguePlayerInfo : MonoBehaviour
    {
    }
}
