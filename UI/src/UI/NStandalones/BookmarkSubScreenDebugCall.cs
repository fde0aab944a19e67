/*
 * Debug hook that checks for the 9 key each frame and, when it is pressed, opens the Bookmarks
 * screen with fresh subwindow parameters.
 */
using QUATELOR.Screens;
using UnityEngine;
using Core;

namespace UI.NStandalones
{
    public class BookmarkSubScreenDebugCall : MonoBehaviour
    {
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                MainApplication.Instance.QUATELORSystem.ShowScreen(QUATELOR.Screens.ScreenType.Bookmarks, new SubwindowScreenParameters());
            }
        }
    }
}
