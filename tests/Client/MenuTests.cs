using System.Collections.Generic;
using QUATELOR.Widgets.Buttons;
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
    }
}
