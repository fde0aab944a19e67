/*
 * Hosts the global map screen, and on creation sets up the planet UI pool under
 * GameObjectPlanetUIs and hands the pool's initial creation enumerator to the level loader. On
 * awake, each refreshable panel is subscribed to the screen's show and hide events and the map
 * pointer view is initialized. That view is activated on content activation, deactivated when
 * hiding finishes and deinitialized before base destruction. Each activation and each soft
 * reconnect refreshes all panels and re-anchors the popup area.
 */
using System;
using Game.GlobalMode.Objects.Pools;
using UI.NScreens.NGlobalMapScreen.Widgets;
using UI.NWidgets.NMisc;
using UnityEngine;
using QUATELOR;
using QUATELOR.Navigation;
using QUATELOR.Screens;

namespace UI.NScreens.NGlobalMapScreen
{
   public class GlobalMapScreen : QUATELORScreen, IFunctionOwner, IScreenRouteOwner
   {
      public override ScreenType ScreenType
      {
         get { return ScreenType.GlobalMap; }
      }

      public override void ScreenCreated()
      {
         base.ScreenCreated();
         this.UIPool.Init(this.GameObjectPlanetUIs.transform);
         // The pool is initialized first, so the UIs it creates are parented under
         // GameObjectPlanetUIs.
         var enumerator = this.UIPool.CreateInitial();
         Core.MainApplication.Instance.InternalLevelsLoader.LoadUIMapPool(enumerator);
      }

      protected override void ScreenAwake()
      {
         base.ScreenAwake();
         // An empty array subscribes nothing.
         for (var i = 0; i < this.RefreshablePanels.Length; i++)
         {
            RefreshablePanel panel = RefreshablePanels[i];
            this.OnShow += panel.OnShow;
            this.OnHide += panel.OnHide;
         }

         _mapEntityPointersView.Initialize();
      }

      protected override void ScreenDestroy()
      {
         _mapEntityPointersView.Deinitialize();
         base.ScreenDestroy();
      }

      protected override void ActivateContents(AbstractScreenParameters parameters)
      {
         base.ActivateContents(parameters);
         this.UpdatePanels();

         // A fresh parameter object is passed on every activation.
         _mapEntityPointersView.Activate(new MapEntityPointersViewParams(), false);
      }

      protected override void ScreenHideFinished()
      {
         base.ScreenHideFinished();
         _mapEntityPointersView.Deactivate(false);
      }

      private void UpdatePanels()
      {
         for (var i = 0; i < this.RefreshablePanels.Length; i++)
         {
            RefreshablePanel refreshablePanel = this.RefreshablePanels[i];
            refreshablePanel.RefreshPanel();
         }

         this.UpdatePopupArea();
      }

      /// <summary>
      /// The UIRoot is found above the UI camera, and each PopupBounds component is rounded up
      /// before anchoring as left, bottom, right and top offsets, e.g. (10.2, 0, -3.7, 5) gives 11,
      /// 0, -3, 5.
      /// </summary>
      private void UpdatePopupArea()
      {
         UIRoot uiRoot = QUATELORSystem.Instance.UICameraObject.transform.GetComponentInParent<UIRoot>();
         this.AllowedPopupArea.SetAnchor(uiRoot.gameObject,
            Mathf.CeilToInt(this.PopupBounds.x), Mathf.CeilToInt(this.PopupBounds.y),
            Mathf.CeilToInt(this.PopupBounds.z), Mathf.CeilToInt(this.PopupBounds.w));
      }

      protected void PostSoftReconnect()
      {
         this.UpdatePanels();
      }

      /// <summary>
      /// The home button is registered between base setup and FinishedSetupRouting and routes to
      /// the Base screen.
      /// </summary>
      protected override void SetupRouting()
      {
         base.SetupRouting();
         UIButton button = QUATELORSystem.Instance.HeaderWidget.HomeButtonBig;
         base.ScreenRouteButtons.Add(new ScreenWithExtraInfo(ScreenType.Base), button);
         base.FinishedSetupRouting();
      }

      public void AddFunctionRouteButton(ButtonFunctionTypes type, UIButton button)
      {
         base.FunctionRouteButtons.Add(type, button);
      }

      protected override void ScreenShowStarted()
      {
         base.ScreenShowStarted();
         // The delegate is copied to a local so the null check and the call use the same value.
         Action refreshed = Refreshed;
         if (refreshed != null)
         {
            refreshed();
         }
      }

      public GameObject GameObjectPlanetUIs;

      public PlanetsUIPool UIPool;

      public RefreshablePanel[] RefreshablePanels;

      [SerializeField] public UIWidget CenterAnchorWidget;

      public UIWidget AllowedPopupArea;

      /// <summary>
      /// Popup area offsets, rounded up when applied in UpdatePopupArea.
      /// </summary>
      public Vector4 PopupBounds;

      [SerializeField] private MapEntityPointersView _mapEntityPointersView;
   }
}
