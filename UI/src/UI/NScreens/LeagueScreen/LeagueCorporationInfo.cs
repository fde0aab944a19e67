/*
 * An empty Unity component for the league screen, with no fields or behaviour of its own.
 */
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;
using UI.Helpers;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueScreen
{
    public class LeagueCorporationInfo : MonoBehaviour
    {
    }
}
