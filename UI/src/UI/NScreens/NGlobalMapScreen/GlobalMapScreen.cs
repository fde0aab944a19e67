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
   // Token: 0x020004B3 RID: 1203
   public class GlobalMapScreen : QUATELORScreen, IFunctionOwner, IScreenRouteOwner
   {
      // Token: 0x17000456 RID: 1110
      // (get) Token: 0x060017AD RID: 6061 RVA: 0x0002F505 File Offset: 0x0002D705
      public override ScreenType ScreenType
      {
         get { return ScreenType.GlobalMap; }
      }

      // Token: 0x060017AF RID: 6063 RVA: 0x0002F518 File Offset: 0x0002D718
      public override void ScreenCreated()
      {
         base.ScreenCreated();
         // The pool is parented under GameObjectPlanetUIs before its initial objects are created.
         this.UIPool.Init(this.GameObjectPlanetUIs.transform);
         var enumerator = this.UIPool.CreateInitial();
         // Initial pool creation runs through the level loader as an enumerator rather than all at
         // once here.
         Core.MainApplication.Instance.InternalLevelsLoader.LoadUIMapPool(enumerator);
      }

      // Token: 0x060017B0 RID: 6064 RVA: 0x0002F568 File Offset: 0x0002D768
      protected override void ScreenAwake()
      {
         base.ScreenAwake();
         // Panels are subscribed once in ScreenAwake; the handlers are never removed here, so the
         // panels must not outlive the screen.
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

      // Token: 0x060017B1 RID: 6065 RVA: 0x0002F5E0 File Offset: 0x0002D7E0
      protected override void ActivateContents(AbstractScreenParameters parameters)
      {
         base.ActivateContents(parameters);
         // Panels refresh on every activation; UpdatePanels also reanchors the popup area to the
         // current UIRoot.
         this.UpdatePanels();

         _mapEntityPointersView.Activate(new MapEntityPointersViewParams(), false);
      }

      protected override void ScreenHideFinished()
      {
         base.ScreenHideFinished();
         _mapEntityPointersView.Deactivate(false);
      }

      // Token: 0x060017B2 RID: 6066 RVA: 0x0002F5F8 File Offset: 0x0002D7F8
      private void UpdatePanels()
      {
         for (var i = 0; i < this.RefreshablePanels.Length; i++)
         {
            RefreshablePanel refreshablePanel = this.RefreshablePanels[i];
            refreshablePanel.RefreshPanel();
         }

         this.UpdatePopupArea();
      }

      // Token: 0x060017B4 RID: 6068 RVA: 0x0002F69C File Offset: 0x0002D89C
      private void UpdatePopupArea()
      {
         Transform transform = QUATELORSystem.Instance.UICameraObject.transform;
         UIRoot componentInParent = transform.GetComponentInParent<UIRoot>();
         // Bounds are rounded up to whole pixels; for example 10.2 becomes 11.
         this.AllowedPopupArea.SetAnchor(componentInParent.gameObject,
            Mathf.CeilToInt(this.PopupBounds.x), Mathf.CeilToInt(this.PopupBounds.y),
            Mathf.CeilToInt(this.PopupBounds.z), Mathf.CeilToInt(this.PopupBounds.w));
      }

      // Token: 0x060017B9 RID: 6073 RVA: 0x0002F758 File Offset: 0x0002D958
      protected void PostSoftReconnect()
      {
         // A soft reconnect reuses the same refresh as activation.
         this.UpdatePanels();
      }

      // Token: 0x060017C3 RID: 6083 RVA: 0x0002F908 File Offset: 0x0002DB08
      protected override void SetupRouting()
      {
         base.SetupRouting();
         UIButton button = QUATELORSystem.Instance.HeaderWidget.HomeButtonBig;
         base.ScreenRouteButtons.Add(new ScreenWithExtraInfo(ScreenType.Base), button);
         base.FinishedSetupRouting();
      }

      // Token: 0x060017C5 RID: 6085 RVA: 0x0002F95F File Offset: 0x0002DB5F
      public void AddFunctionRouteButton(ButtonFunctionTypes type, UIButton button)
      {
         base.FunctionRouteButtons.Add(type, button);
      }

      // Token: 0x060017C7 RID: 6087 RVA: 0x0002F981 File Offset: 0x0002DB81
      protected override void ScreenShowStarted()
      {
         base.ScreenShowStarted();
         Action refreshed = Refreshed;
         if (refreshed != null)
         {
            refreshed();
         }
      }

      // Token: 0x040018E0 RID: 6368
      public GameObject GameObjectPlanetUIs;

      // Token: 0x040018E1 RID: 6369
      public PlanetsUIPool UIPool;

      // Token: 0x040018E7 RID: 6375
      public RefreshablePanel[] RefreshablePanels;

      [SerializeField] public UIWidget CenterAnchorWidget;

      public UIWidget AllowedPopupArea;

      public Vector4 PopupBounds;

      [SerializeField] private MapEntityPointersView _mapEntityPointersView;
   }
}
