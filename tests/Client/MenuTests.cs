using System.Collections.Generic;
using System.Reflection;
using Core;
using QUATELOR.Common.NAnimation.NAnimationController;
using QUATELOR.Widgets.Buttons;
using UI.NScreens.NCorporationLobbyScreen;
using UI.NScreens.NLocalMapScreen;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    [Collection("Shared logic")]
    public class MenuTests
    {
        /// <summary>
        /// The menu bar's buttons (MenuStandaloneWidget: QuestsButton and the others) open their screens through
        /// OnPostponedClick, and NBaseButton holds all NGUI input back until the delay ends. When the bar hides within
        /// that delay, the button's wait stops with it: the input must come back, or no click reaches the UI again.
        /// </summary>
        [Fact]
        public void AMenuButtonHiddenDuringItsPostponedClickGivesTheInputBack()
        {
            var menu = new GameObject("MenuStandaloneWidget");
            var button = new GameObject("QuestsButton").AddComponent<NBaseButton>();
            button.transform.SetParent(menu.transform);
            button.AdditionalWidgets = new List<NBaseButton.AdditionalWidget>();
            button.PostponeClickTime = 0.25f;
            var opened = 0;
            button.OnPostponedClick += () => opened++;
            var other = new GameObject("ItemsButton");
            try
            {
                EngineLoop.Step();
                Assert.True(UICamera.Click(button.gameObject));
                Assert.True(UICamera.InputAnimationLocked);

                menu.SetActive(false);
                EngineLoop.Run(1f);

                Assert.Equal(0, opened);
                Assert.True(UICamera.Click(other));
            }
            finally
            {
                UICamera.InputAnimationLocked = false;
                Object.DestroyImmediate(menu);
                Object.DestroyImmediate(other);
            }
        }

        /// <summary>The menu's corporation button shows the lobby (QUATELORSystem's three-argument Show): one show, one show event.</summary>
        [Fact]
        public void AScreenShownOncePublishesItsShowEventOnce()
        {
            MainApplication.Create(null);
            var screen = new GameObject("NCorporationLobbyScreen").AddComponent<NCorporationLobbyScreen>();
            foreach (var name in new[] { "SearchCorpButton", "CreateCorpButton" })
                typeof(NCorporationLobbyScreen).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, screen.gameObject.AddComponent<UIButton>());
            screen.ScreenAnimators = new QUATELORAnimatorBasicShowHide[0];
            var shows = 0;
            MainApplication.Instance.QUATELORScreenOnShow.Subscribe((shown, parameters) => shows++);
            try
            {
                screen.Show(new BaseScreenParameters(), false, 0);
                Assert.Equal(1, shows);
            }
            finally
            {
                Object.DestroyImmediate(screen.gameObject);
                Object.DestroyImmediate(MainApplication.Instance.gameObject);
            }
        }
    }
}
