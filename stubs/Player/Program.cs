// Stand-in for the Unity player, the host that runs the built client. It does the host's part and no more:
// sets the application folders, points Resources at the client's resources folder (UI/Resources), loads the
// start scene, builds each scene's root object as the scene file would (the scene's MonoBehaviour with its
// serialized fields wired to blank objects of their declared types; no scene file, no art), builds the level, screen, list item
// and standalone-widget prefabs the same way, and drives the frames in real time until Application.Quit or for
// --seconds N; between frames it runs the user's input (Input.cs: lines from --input FILE and from standard input).
// Everything the client logs goes to stdout.
// Usage (from the repository's root): dotnet run --project stubs/Player -- [--seconds N] [--input FILE] [--data DIR] [--platform P]
// (--data: the persistent data folder, .player-data/ by default; another folder plays as another user; --platform:
// the device the player is built for, Android or IPhonePlayer, the host's own by default)
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameSettings;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Player
{
    public static partial class Program
    {
        /// <summary>Scene name (PreloaderManager.*SceneName) -> the MonoBehaviour on the scene's root object, as
        /// MainScenesListener and PreloaderManager look it up (FindObjectOfType&lt;BaseSceneManager&gt;). Scenes not
        /// listed (PreloaderScene, GameDestroyer's ClearScene) are empty.</summary>
        static readonly Dictionary<string, string> SceneRoots = new Dictionary<string, string>
        {
            { "StartScene", "Start.StartSceneManager" },
            { "LoginScene", "Login.LoginSceneManager" },
            { "GameScene", "Game.GameSceneManager" },
        };

        /// <summary>Further root objects of a scene, each carrying the named client component (the object's name).</summary>
        static readonly Dictionary<string, string[]> SceneObjects = new Dictionary<string, string[]>
        {
            // MainApplication takes it with FindObjectOfType; it lives in the start scene and survives switches
            { "StartScene", new[] { "ResourceStorageCache" } },
        };

        /// <summary>Internal levels: prefab path (MainInternalLevelsLoader.*PrefabPath) -> the game mode on its root,
        /// as GameSceneManager takes it with GetComponent.</summary>
        static readonly Dictionary<string, string> LevelRoots = new Dictionary<string, string>
        {
            { "InternalLevels/LocalMap", "Game.LocalMode.LocalMapGameMode" },
            { "InternalLevels/GlobalMap", "Game.GlobalMode.GlobalMapGameMode" },
        };

        /// <summary>What the scene files hold beyond blank objects, keyed "Type" (the root object) or "Type.field":
        /// the object's name (".": the field takes the owner's own object), the field whose object is its parent, ("." its owner's own object),
        /// and the components that the code takes from it.</summary>
        static readonly Dictionary<string, (string Name, string Parent, string[] Components)> Wiring =
            new Dictionary<string, (string, string, string[])>
            {
                // GetComponent<QUATELORSettings>() in Awake
                { "Start.StartSceneManager", (null, null, new[] { "QUATELOR.Screens.QUATELORSettings" }) },
                // _uiCommon.GetComponent<UIRoot>(); QUATELORSystem finds "-UICommon/UICamera"
                { "Start.StartSceneManager._uiCommon", ("-UICommon", null, new[] { "UIRoot" }) },
                // UICamera.mainCamera: the UI camera object's GetComponent<Camera>()
                { "Start.StartSceneManager._uiCamera", ("UICamera", "_uiCommon", new[] { "UnityEngine.Camera" }) },
                // _audioSystem.GetComponent<AudioSystem>()
                { "Start.StartSceneManager._audioSystem", ("AudioSystem", null, new[] { "Core.Audio.AudioSystem" }) },
                // QUATELORDialog.Awake: GetComponent<UIPanel>()
                { "Start.StartSceneManager._dialogManager", (null, null, new[] { "UIPanel" }) },
                // the popup system (info banners) lies in the UI root, which survives the scene switches (_persistentObjects)
                { "Start.StartSceneManager._uiPopupSystem", (null, "_uiCommon", new string[0]) },
                // BaseStandaloneWidgetMVVM.Show: GetComponent<TView>()
                { "UI.NStandalones.HeaderStandaloneWidget", (null, null, new[] { "UI.NStandalones.Header.HeaderStandaloneWidgetView" }) },
                // ModeController.Init takes these from the global map screen with GetComponent
                { "UI.NScreens.NGlobalMapScreen.GlobalMapScreen", (null, null, new[] { "UI.NScreens.NGlobalMapScreen.PopupController",
                    "UI.NScreens.NGlobalMapScreen.InputSignalsHandler", "UI.NScreens.NGlobalMapScreen.InputReceiver" }) },
                // GlobalMapCameraViewport.Init: GetComponent<GlobalMapCameraTouchController>() (touch input)
                { "Game.GlobalMode.Behaviour.Controllers.ModeController.ViewportController", (null, null, new[] { "Game.GlobalMode.Viewport.GlobalMapCameraTouchController" }) },
                // GlobalMapCameraViewport.Init: the map camera's parent is the container that moves over the map
                { "Game.GlobalMode.GlobalMapModeModel.MapCamera", (null, ".CameraContainer", new string[0]) },
                // ObjectsPool.Init: each pooled prefab carries a PoolObjectBehaviour
                { "Game.GlobalMode.Objects.Pools.ObjectsPool.Prefab", (null, null, new[] { "Game.GlobalMode.Objects.Pools.PoolObjectBehaviour" }) },
                // LocalMapGameMode.Init: GetComponent<LocalMapModeModel>(), GetComponent<LocalMapModeControllers>()
                { "Game.LocalMode.LocalMapGameMode", (null, null, new[] { "Game.LocalMode.LocalMapModeModel", "Game.LocalMode.LocalMapModeControllers" }) },
                // QUATELORScreenMVVM / QUATELORSubScreenMVVM.InitScreenView: GetComponent<the screen's view>()
                { "UI.NScreens.BookmarkSubScreen", (null, null, new[] { "UI.NScreens.NSubScreensBookmarks.BookmarkSubScreenView" }) },
                { "UI.NSubScreens.EventCorpRatingsSubScreen.EventCorpRatingsSubScreen", (null, null, new[] { "UI.NSubScreens.EventCorpRatingsSubScreen.EventCorpRatingsSubScreenView" }) },
                { "UI.NSubScreens.EventRulesSubScreen.EventRulesSubScreen", (null, null, new[] { "UI.NSubScreens.EventRulesSubScreen.EventRulesSubScreenView" }) },
                { "UI.NScreens.EventsScreen.EventsScreen", (null, null, new[] { "UI.NScreens.EventsScreen.EventsScreenView" }) },
                { "UI.NScreens.ShipyardScreen.ShipyardScreen", (null, null, new[] { "UI.NScreens.ShipyardScreen.ShipyardScreenView" }) },
                { "UI.NScreens.NFleetSendScreen.NSendFleetScreen", (null, null, new[] { "UI.NScreens.NSendFleetScreenView" }) },
                { "UI.NScreens.NHyperBunker.ScreenBunker", (null, null, new[] { "UI.NScreens.NHyperBunker.Views.BunkerScreenView" }) },
                { "UI.NScreens.LeagueScreen.LeagueScreen", (null, null, new[] { "UI.NScreens.LeagueScreen.LeagueScreenView" }) },
                { "UI.NScreens.LeagueGetRewardSubScreen.LeagueGetRewardSubScreen", (null, null, new[] { "UI.NScreens.LeagueGetRewardSubScreen.LeagueGetRewardSubScreenView" }) },
                { "UI.NScreens.LeagueRewardSubScreen.LeagueRewardSubScreen", (null, null, new[] { "UI.NScreens.LeagueRewardSubScreen.LeagueRewardSubScreenView" }) },
                { "UI.NScreens.SettingsSubScreen", (null, null, new[] { "UI.NScreens.SettingsSubScreenView" }) },
                { "UI.NScreens.MergeServerPopUpScreen", (null, null, new[] { "UI.NScreens.NMergeServerPopUpScreen.NMergeServerPopUpScreenView" }) },
                { "UI.NScreens.PromoRewardSubScreen", (null, null, new[] { "UI.NScreens.PromoRewardSubScreenView" }) },
                { "UI.NScreens.NQuestScreen.NQuestScreenV2", (null, null, new[] { "UI.NScreens.NQuestScreenV2View" }) },
                { "UI.NScreens.RallyScreen", (null, null, new[] { "UI.NScreens.RallyScreenView" }) },
                { "UI.NScreens.RallyListScreen", (null, null, new[] { "UI.NScreens.RallyListScreenView" }) },
                { "UI.NScreens.RateUsSubScreen", (null, null, new[] { "UI.NScreens.RateUsSubScreenView" }) },
                { "RecommendedCorporationScreen", (null, null, new[] { "UI.NScreens.RecommendedCorporationScreenView" }) },
                { "UI.NScreens.ReportScreen", (null, null, new[] { "UI.NScreens.ReportScreenView" }) },
                { "UI.NScreens.ReportsScreen", (null, null, new[] { "UI.NScreens.ReportsScreenView" }) },
                { "UI.NScreens.RewardCenterScreen", (null, null, new[] { "UI.NScreens.RewardCenterScreenView" }) },
                { "UI.NScreens.NShopScreen.NShopScreen", (null, null, new[] { "UI.NScreens.NShopScreen.ShopScreenView" }) },
                { "UI.NScreens.NWarpComplexScreen.ScreenWarpComplex", (null, null, new[] { "UI.NScreens.NWarpComplexScreen.Views.WarpComplexScreenView" }) },
                { "UI.NSubScreens.NTwcCurrentRepairSubScreen.SScreenCurrentRepair", (null, null, new[] { "UI.NSubScreens.NTwcCurrentRepairSubScreen.CurrentRepairScreenView" }) },
                { "UI.NSubScreens.NUnitInfoSubScreen.SScreenUnitInfo", (null, null, new[] { "UI.NSubScreens.NUnitInfoSubScreen.UnitInfoSubScreenView" }) },
                // HeaderStandaloneWidgetView.OnSetup: BackgroundBlur.GetComponent<CameraRenderBlurReceiver>()
                { "UI.NStandalones.Header.HeaderStandaloneWidgetView.BackgroundBlur", (null, null, new[] { "CameraRenderBlurReceiver" }) },
                // GameMode.InitializeCameras: _cameraObject.GetComponentsInChildren<Camera>() (ChangeToUICamera reads the first)
                { "Game.LocalMode.LocalMapGameMode._cameraObject", (null, null, new[] { "UnityEngine.Camera" }) },
                { "Game.GlobalMode.GlobalMapGameMode._cameraObject", (null, null, new[] { "UnityEngine.Camera" }) },
                // UIRenderTexture.CreateRenderTarget: targetCamera.GetComponent<Camera>()
                { "QUATELOR.Common.UIRenderTexture.targetCamera", (null, null, new[] { "UnityEngine.Camera" }) },
                // NEntityBasicStatePanel.Initialize: RightTable.GetComponent<UIPanel>()
                { "UI.NScreens.NBuildingScreen.NEntityBasicStatePanel.RightTable", (null, null, new[] { "UIPanel" }) },
                // AnimatedAnchors.Setup: GetComponent<UIWidget>() or GetComponent<UIPanel>()
                { "QUATELOR.Common.NAnimation.Animated.AnimatedAnchors", (null, null, new[] { "UIWidget" }) },
                // FlightBoostItem.Start: GetComponent<TooltipVisibilityController>(), a click controller that raises ShowTooltip on a click
                { "UI.NScreens.NMccScreen.Widgets.FlightBoostItem", (null, null, new[] { "UI.NScreens.ShipyardScreen.Tooltips.OnClickVisibilityController" }) },
                // LanguageSelectionSettings.Setup: the item prefab's GetComponent<LanguageSelectionButton>()
                { "UI.NScreens.LanguageSelectionSettings._buttonPrefab", (null, null, new[] { "UI.NScreens.LanguageSelectionButton", "UIWidget" }) },
                // LanguageChatSelectionSettings.CreateButton: the item prefab's GetComponent<UIToggle>(), GetComponent<LanguageSelectionButton>()
                { "LanguageChatSelectionSettings._buttonGO", (null, null, new[] { "UIToggle", "UI.NScreens.LanguageSelectionButton" }) },
                // NBoostsDefaultView.CreateCategory: the item's GetComponent<UIWidget>()
                { "UI.NScreens.NBoostCategoriesScreen.NBoostCategory", (null, null, new[] { "UIWidget" }) },
                // NPromoOffersScreen.ScreenPanel: GetComponent<UIPanel>()
                { "UI.NScreens.NPromoScreen.NPromoOffersScreen", (null, null, new[] { "UIPanel" }) },
                // NPromoOffersScreen.CreateOfferWidgets: each copy of the offer template's GetComponent<PromoOfferWidget>()
                { "UI.NScreens.NPromoScreen.NPromoOffersScreen._offerWidgetPrefab", (null, null, new[] { "UIWidget", "UI.NScreens.PromoOfferWidget" }) },
                // PromoOfferWidget.UpdateRecenterButton: its own GetComponent<UIWidget>(), _recenterButton.GetComponent<Collider>();
                // CreateRewardItems: each copy of the reward item template's GetComponent<ItemIconWidget>()
                { "UI.NScreens.PromoOfferWidget._recenterButton", (null, null, new[] { "UnityEngine.BoxCollider" }) },
                { "UI.NScreens.PromoOfferWidget._rewardItemPrefab", (null, null, new[] { "UI.NScreens.ItemIconWidget" }) },
                // ItemIconWidget.ShowTooltip: the tooltip prefab's GetComponent<LeagueRewardTooltip>() (Setup: its labels, its UIWidget)
                { "UI.NScreens.ItemIconWidget._tooltipContentPrefab", (null, null, new[] { "UI.NScreens.LeagueRewardSubScreen.LeagueRewardTooltip", "UIWidget" }) },
                // PromoRewardSubScreenView.CreateRewardItems: each copy of the reward row template's GetComponent<PromoRewardDetailsItem>()
                { "UI.NScreens.PromoRewardSubScreenView._rewardItemPrefab", (null, null, new[] { "UI.NScreens.PromoRewardDetailsItem" }) },
                // PromoRewardSubScreenView.Hide: _backButton.GetComponent<TweenAlpha>().PlayReverse()
                { "UI.NScreens.PromoRewardSubScreenView._backButton", (null, null, new[] { "TweenAlpha" }) },
                // NCorporationSelectionScreen.ScreenAwake: GetComponent<CorporationsRecommendedState>(), GetComponent<CorporationsTopState>()
                { "UI.NScreens.NCorporationSelectionScreen.NCorporationSelectionScreen", (null, null, new[] {
                    "UI.NScreens.NCorporationSelectionScreen.CorporationsRecommendedState", "UI.NScreens.NCorporationSelectionScreen.CorporationsTopState" }) },
                // LeagueSystemScreenViewStateController.CreateBackground: the prefab's GetComponent<LeagueSystemBackgroundRenderObject>(), GetComponent<UIRenderTexture>()
                { "UI.NScreens.LeagueSystemScreen.LeagueSystemScreenViewStateController._backgroundPrefab", (null, null, new[] {
                    "UI.NScreens.LeagueSystemScreen.LeagueSystemBackgroundRenderObject", "QUATELOR.Common.UIRenderTexture" }) },
                // NWidgetValue.LabelValue: GetComponentInChildren<NLabelValue>()
                { "QUATELOR.Widgets.Labels.LabelWidget.NWidgetValue", (null, null, new[] { "QUATELOR.Widgets.Labels.NLabelValue" }) },
                // NWidgetValueSlashValue.LabelValue: GetComponentInChildren<NLabelValueSlashValue>(true)
                { "QUATELOR.Widgets.Labels.LabelWidget.NWidgetValueSlashValue", (null, null, new[] { "QUATELOR.Widgets.Labels.NLabelValueSlashValue" }) },
                // CheatsScreen.FillGrid: the rows are clones of itemTemplate in its parent (the grid), each with its own
                // title, input and accept button
                { "UI.NScreens.NCheatsScreen.CheatsScreen.itemTemplate", (null, ".grid", new string[0]) },
                { "UI.NScreens.NCheatsScreen.CheatItemTemplate.title", (null, ".", new string[0]) },
                { "UI.NScreens.NCheatsScreen.CheatItemTemplate.input", (null, ".", new string[0]) },
                { "UI.NScreens.NCheatsScreen.CheatItemTemplate.buttonAccept", (null, ".", new string[0]) },
                // EventsListView.OnInitialized: _dragScrollView.GetComponent<BoxCollider>()
                { "UI.NScreens.EventsScreen.EventsListView._dragScrollView", (null, null, new[] { "UnityEngine.BoxCollider" }) },
                // ViewBase.Initialize: GetComponents<ViewComponentBase>(); the rewards and ratings views report their hide through it
                { "UI.NScreens.EventsScreen.EventRewardsView", (null, null, new[] { "Assets.Scripts.QUATELOR.Common.ViewComponents.ScrollViewMultipleShowHideViewComponent" }) },
                // (the ratings' wrap content lies in the view's scroll view: NWrapContent.CacheScrollView finds its panel in the parents)
                { "UI.NScreens.EventsScreen.EventRatingsView", (null, null, new[] { "Assets.Scripts.QUATELOR.Common.ViewComponents.ScrollViewMultipleShowHideViewComponent", "UIPanel", "QUATELOR.Widgets.NScrollView" }) },
                // NWidgetLabelCustomFont.Label: GetComponent<UILabel>()
                { "NWidgetLabelCustomFont", (null, null, new[] { "UILabel" }) },
                // EventRewardsView.ShowMyPlaceInRating: the rank row's GetComponent<FoldWidgetComponent>()
                { "UI.NScreens.EventsScreen.EventRewardsRankRewardView", (null, null, new[] { "QUATELOR.Widgets.FoldWidgetComponent" }) },
                // LeagueEntityIconWidget.Widget: GetComponent<UIWidget>()
                { "UI.NScreens.LeagueScreen.Widgets.LeagueEntityIconWidget", (null, null, new[] { "UIWidget" }) },
                // LeagueEntityList.Setup: the wrap content's and its row prototype's GetComponent<UIWidget>(); the wrap content lies in
                // the scroll view's panel (NWrapContent.CacheScrollView)
                { "UI.NScreens.LeagueScreen.Widgets.LeagueEntityList._scrollView", (null, null, new[] { "UIPanel" }) },
                { "UI.NScreens.LeagueScreen.Widgets.LeagueEntityList._wrapContent", (null, "_scrollView", new[] { "UIWidget" }) },
                { "QUATELOR.Widgets.WrapContent.NWrapContent.WrapItemPrototype", (null, null, new[] { "UIWidget" }) },
                // LeagueMarkTexture.Setup: the league's emblem prefab's GetComponent<LeagueMarkRenderObject>()
                // LeagueMarkTexture.Setup: GetComponent<UIWidget>().ParentHasChanged()
                { "UI.NScreens.LeagueScreen.LeagueMarkTexture", (null, null, new[] { "UIWidget" }) },
                // (BaseRenderObject.RenderTexture: GetComponentInChildren<UIRenderTexture>())
                { "UI.NScreens.LeagueScreen.LeagueMarkTexture._renderObjectPrefabs", (null, null, new[] { "UI.NScreens.LeagueMarkRenderObject", "QUATELOR.Common.UIRenderTexture" }) },
                // NWrapContent.Init: each row's GetComponent<UIRect>()
                { "UI.NScreens.LeagueScreen.Widgets.LeagueEntityItem", (null, null, new[] { "UIWidget" }) },
                // ShowHideViewComponentBase: its animation widgets report the finished show and hide
                { "Assets.Scripts.QUATELOR.Common.ViewComponents.ScrollViewMultipleShowHideViewComponent._animationWidgets", (null, null, new[] { "QUATELOR.Common.NAnimation.AnimationWidgets.AlphaShowHideAnimationWidget" }) },
                // EventSummaryView.OnInitialized: FollowWidget.Setup(GetComponent<UIWidget>())
                { "UI.NScreens.EventsScreen.EventSummaryView", (null, null, new[] { "UIWidget" }) },
                // EventSummaryView.OnInitialized: each particle system's GetComponent<Renderer>()
                { "UI.NScreens.EventsScreen.EventSummaryView._mainUnderlayParticleSystem", (null, null, new[] { "UnityEngine.ParticleSystemRenderer" }) },
                { "UI.NScreens.EventsScreen.EventSummaryView._mainOverlayParticleSystem", (null, null, new[] { "UnityEngine.ParticleSystemRenderer" }) },
                { "UI.NScreens.EventsScreen.EventSummaryView._futureCurrentUnderlayParticleSystem", (null, null, new[] { "UnityEngine.ParticleSystemRenderer" }) },
                { "UI.NScreens.EventsScreen.EventSummaryView._futureCurrentOverlayParticleSystem", (null, null, new[] { "UnityEngine.ParticleSystemRenderer" }) },
                { "UI.NScreens.EventsScreen.EventSummaryView._futureNextUnderlayParticleSystem", (null, null, new[] { "UnityEngine.ParticleSystemRenderer" }) },
                { "UI.NScreens.EventsScreen.EventSummaryView._futureNextOverlayParticleSystem", (null, null, new[] { "UnityEngine.ParticleSystemRenderer" }) },
                // WidgetButtonPremium.Awake: GetComponent<ViewStateControllerButtonPremium>(), GetComponentInChildren<NLocalizedButton>()
                { "UI.NWidgets.V2.WidgetButtonPremium", (null, null, new[] { "ViewStateControllerButtonPremium", "QUATELOR.Widgets.Buttons.NLocalizedButton" }) },
                // RewardCenterList.SetupNoRewardsWidget: _specialOfferContainer.GetComponent<UIWidget>()
                { "UI.NScreens.RewardCenterList._specialOfferContainer", (null, null, new[] { "UIWidget" }) },
                // NMessengerScreen.ShowOnly shows the lists view (the tab menu and the two tabs) or a chat or the search
                // NMessengerContactListItem.Setup / SetupAsSearchForFriends: each state's object holds that state's labels and buttons
                { "UI.NScreens.NMessengerScreen.NMessengerContactListItem._searchBtn", (null, "_searchObject", new string[0]) },
                { "UI.NScreens.NMessengerScreen.NMessengerContactListItem._existingTitle", (null, "_existingObject", new string[0]) },
                { "UI.NScreens.NMessengerScreen.NMessengerContactListItem._existingSubtitle", (null, "_existingObject", new string[0]) },
                { "UI.NScreens.NMessengerScreen.NMessengerContactListItem._existingTime", (null, "_existingObject", new string[0]) },
                { "UI.NScreens.NMessengerScreen.NMessengerContactListItem._existingNotificationCounter", (null, "_existingObject", new string[0]) },
                { "UI.NScreens.NMessengerScreen.NMessengerContactListItem._existingChatBtn", (null, "_existingObject", new string[0]) },
                { "UI.NScreens.NMessengerScreen.NMessengerContactListItem._requestingTitle", (null, "_requestingObject", new string[0]) },
                { "UI.NScreens.NMessengerScreen.NMessengerContactListItem._requestingSubtitle", (null, "_requestingObject", new string[0]) },
                { "UI.NScreens.NMessengerScreen.NMessengerContactListItem._requestingApproveBtn", (null, "_requestingObject", new string[0]) },
                { "UI.NScreens.NMessengerScreen.NMessengerContactListItem._requestingChatBtn", (null, "_requestingObject", new string[0]) },
                { "UI.NScreens.NMessengerScreen.NMessengerScreen._mainMenu", (null, "_listsView", new string[0]) },
                { "UI.NScreens.NMessengerScreen.NMessengerScreen._channelsTab", (null, "_listsView", new string[0]) },
                { "UI.NScreens.NMessengerScreen.NMessengerScreen._contactsTab", (null, "_listsView", new string[0]) },
                // the corporation lists (NWrapContentBridge<CorporationItemView, ...>): the wrap content lies in the scroll
                // view's panel (NWrapContent.Init: CacheScrollView), its rows below (Children)
                { "UI.NScreens.NCorporationSelectionScreen.RecommendedCorporationState.ScrollView", (null, null, new[] { "UIPanel" }) },
                { "UI.NScreens.NCorporationSelectionScreen.RecommendedCorporationState.WrapContent", (null, "ScrollView", new string[0]) },
                { "UI.NScreens.NCorporationSelectionScreen.CorporationsTopState.ScrollView", (null, null, new[] { "UIPanel" }) },
                { "UI.NScreens.NCorporationSelectionScreen.CorporationsTopState.WrapContent", (null, "ScrollView", new string[0]) },
                { "UI.NScreens.NCorporationSelectionScreen.SearchCorporationState.ScrollView", (null, null, new[] { "UIPanel" }) },
                { "UI.NScreens.NCorporationSelectionScreen.SearchCorporationState.WrapContent", (null, "ScrollView", new string[0]) },
                // ContextMenuStandaloneWidget: its arrows' and popup container's GetComponent<UIWidget>()
                { "UI.NStandalones.ContextMenuStandaloneWidget._leftArrow", (null, null, new[] { "UIWidget" }) },
                { "UI.NStandalones.ContextMenuStandaloneWidget._rightArrow", (null, null, new[] { "UIWidget" }) },
                { "UI.NStandalones.ContextMenuStandaloneWidget._popupContainer", (null, null, new[] { "UIWidget" }) },
                // NGridWidget.ShellWidget: the options grid's parent's GetComponent<UIWidget>()
                { "UI.NStandalones.ContextMenuStandaloneWidget._optionsGrid", (null, "_optionsGridContainerWidget", new string[0]) },
                // the chat's rows: NVarWrapContent (ChatListController._wrapper) lies in the chat's scroll view's panel (CacheScrollView)
                { "UI.NScreens.NMessengerScreen.MessengerChat.ChatController._contentController", (null, null, new[] { "UIPanel", "UIScrollView" }) },
                // NWrapContent.Widget: the content's bounds widget is not one of the list's rows (Init takes every child as a row)
                { "QUATELOR.Widgets.WrapContent.NWrapContent._widget", (null, "WrapItemPrototype", new string[0]) },
                // CorporationMembersScreen.CreateExpander: NGUITools.AddChild(ObjectTable, ExpanderPrefab).GetComponent<CorporationMembersTierScript>(),
                // and the tier block's own GetComponent<UIWidget>() (CorporationMembersTierScript.ExpanderWidget, SetWidth)
                { "UI.NScreens.NCorporationMembersScreen.CorporationMembersScreen.ExpanderPrefab", (null, null, new[] { "UIWidget", "UI.NScreens.NCorporationMembersScreen.CorporationMembersTierScript" }) },
                // CorporationMembersTierScript.AddUser: Instantiate(ChildPrefab).GetComponent<UIWidget>(), GetComponent<CorporationMembersTierObject>()
                { "UI.NScreens.NCorporationMembersScreen.CorporationMembersTierScript.ChildPrefab", (null, null, new[] { "UIWidget", "UI.NScreens.NCorporationMembersScreen.CorporationMembersTierObject" }) },
                // CorporationMembersTierScript.UpdateContainerHeight: ParentObject.GetComponent(typeof(UIWidget)) (the rows' back)
                { "UI.NScreens.NCorporationMembersScreen.CorporationMembersTierScript.ParentObject", (null, null, new[] { "UIWidget" }) },
                // CorporationMembersScreenElementsPool.TryGetFreeItem: AddChild(ParentGameObject, PrefabObject); the tier row's
                // GetComponent<CorporationMemberView>() (CorporationMembersTierObject.GetPoolObject) and its widget (SetWidth)
                { "UI.NScreens.NCorporationMembersScreen.CorporationMembersScreenElementsPool.PrefabObject", (null, null, new[] { "UIWidget", "UI.NScreens.NCorporationMembersScreen.CorporationMemberView" }) },
                // CorporationMemberView.Activate: ButtonManage's and ButtonToolTip's GetComponent<UIDragScrollView>()
                { "UI.NScreens.NCorporationMembersScreen.CorporationMemberView.ButtonManage", (null, null, new[] { "UIDragScrollView" }) },
                { "UI.NScreens.NCorporationMembersScreen.CorporationMemberView.ButtonToolTip", (null, null, new[] { "UIDragScrollView" }) },
                // CorporationMembersTierObject.ProcessPool: the row's own widget (GetPoolObject destroys the row's children)
                { "UI.NScreens.NCorporationMembersScreen.CorporationMembersTierObject.Widget", (".", null, new string[0]) },
                // UnitInfoAnimator.Awake: GetComponent<ViewStateControllerUnitInfoWidget>()
                { "UI.NScreens.ShipyardScreen.Widgets.UnitInfoAnimator", (null, null, new[] { "ViewStateControllerUnitInfoWidget" }) },
                // NPromoOffersScreen.ActivateContents: _fadeAnimationWidget (an AlphaAnimationWidget) fades the screen's panel
                { "UI.NScreens.NPromoScreen.NPromoOffersScreen._fadeAnimationWidget", (null, null, new[] {
                    "UIPanel", "QUATELOR.Common.NAnimation.AnimationWidgets.PanelAlphaAnimationWidget" }) },
                // WarpComplexScreenView.OnInitialized: _bgShadowAnimationWidget (an AlphaAnimationWidget) fades the shadow widget
                { "UI.NScreens.NWarpComplexScreen.Views.WarpComplexScreenView._bgShadowAnimationWidget", (null, null, new[] {
                    "UIWidget", "QUATELOR.Common.NAnimation.AnimationWidgets.WidgetAlphaAnimationWidget" }) },
                // BuildingUILabelViewStateControllerAdapter: GetComponent<ViewStateControllerBuildingLabel>()
                { "Game.LocalMode.Visual.Labels.BuildingUILabelViewStateControllerAdapter", (null, null, new[] { "ViewStateControllerBuildingLabel" }) },
                // HomeButton: GetComponent<ViewStateControllerHomeButton>()
                { "UI.NWidgets.NMisc.HomeButton", (null, null, new[] { "ViewStateControllerHomeButton" }) },
                // UnlockRequirementWidget.OnInitialized: GetComponent<ViewStateControllerUnlockRequirementsWidget>()
                { "UI.NScreens.ShipyardScreen.Widgets.UnlockRequirementWidget", (null, null, new[] { "ViewStateControllerUnlockRequirementsWidget" }) },
                // ShipyardProgressStateView.Awake: GetComponent<ViewStateControllerShipyardProgress>()
                { "UI.NScreens.ShipyardScreen.States.ShipyardProgressStateView", (null, null, new[] { "ViewStateControllerShipyardProgress" }) },
                // ShipyardProductionStateView.Awake: GetComponent<ViewStateControllerShipyardProduction>()
                { "UI.NScreens.ShipyardScreen.States.ShipyardProductionStateView", (null, null, new[] { "ViewStateControllerShipyardProduction" }) },
                // CorporationMemberView.Activate: GetComponent<ViewStateControllerCorporationMemberListItem>()
                { "UI.NScreens.NCorporationMembersScreen.CorporationMemberView", (null, null, new[] { "ViewStateControllerCorporationMemberListItem" }) },
                // BattleResultNotificationPopupRewardItem: GetComponent<ViewStateControllerVictoryDefeatNotificationReward>(), GetComponent<AnimatedAlpha>()
                { "UI.NPopups.BattleResultNotificationPopupRewardItem", (null, null, new[] { "ViewStateControllerVictoryDefeatNotificationReward", "AnimatedAlpha" }) },
                // DamageStatsAnimator.Awake: GetComponent<ViewStateControllerDamageStatsWidget>()
                { "DamageStatsAnimator", (null, null, new[] { "ViewStateControllerDamageStatsWidget" }) },
                // WidgetShipsSliderSelectorSingle.Init: (NBasicInputLabel)_inputValue.label
                { "QUATELOR.Widgets.NBasicInput.label", (null, null, new[] { "QUATELOR.Widgets.NBasicInputLabel" }) },
                // NSubsequentsSubScreen.ResetPosition: SubsequentsParent.GetComponent<UITable>()
                { "UI.NSubScreens.NSubsequentsSubScreen.NSubsequentsSubScreen.SubsequentsParent", (null, null, new[] { "UITable" }) },
                // NWidgetUnitSimpleItem.ViewContext: GetComponent<NWContextUnitItem>()
                { "UI.NWidgets.V2.NWidgetUnitSimpleItem", (null, null, new[] { "UI.NWidgets.V2.NWContextUnitItem" }) },
                // UnitPresetList.CreateItem: Instantiate(_itemPrefab).GetComponent<UnitPresetItem>() (a fleet preset slot's row)
                { "UI.NScreens.UnitPresetList._itemPrefab", (null, null, new[] { "UI.NScreens.UnitPresetItem" }) },
                // FlightsView (the MCC screen's flights): the wrap content lies in the scroll view's panel (NWrapContent.CacheScrollView)
                { "UI.NScreens.NMccScreen.Views.FlightsView._scrollView", (null, null, new[] { "UIPanel" }) },
                { "UI.NScreens.NMccScreen.Views.FlightsView._wrapContent", (null, "_scrollView", new string[0]) },
                // NMccScreen.SwitchState: the state controller's properties take the details panel by its path under the controller
                { "UI.NScreens.NMccScreen.NMccScreen._flightDetails", (null, "_stateController", new string[0]) },
                // RewardCenterList.Update: _centeringAnchor (a UIRect).UpdateAnchors()
                { "UI.NScreens.RewardCenterList._centeringAnchor", (null, null, new[] { "UIWidget" }) },
                // NQuestListScreen.AddItem: the section item's GetComponent<UIRect>() takes the side anchors
                { "UI.NScreens.NQuestListScreen.Items.NQuestListSwitchItem", (null, null, new[] { "UIWidget" }) },
                // NMessengerMainMenu: GetComponentInChildren<UICenterOnChild>() centres on the tab contents, the children of
                // _contentParent (see Children)
                { "UI.NScreens.NMessengerScreen.NMessengerMainMenu._contentParent", (null, ".", new[] { "UICenterOnChild" }) },
                // SettingsSubScreenViewStateController.SwitchMode: _screenModes[(int)SettingsMode] holds each section's widget
                { "UI.NScreens.SettingsSubScreenViewStateController._screenModes[2]", (null, null, new[] { "UI.NScreens.ParametersWidget" }) },
                { "UI.NScreens.SettingsSubScreenViewStateController._screenModes[3]", (null, null, new[] { "UI.NScreens.CommunityWidget" }) },
                { "UI.NScreens.SettingsSubScreenViewStateController._screenModes[5]", (null, null, new[] { "UI.NScreens.NotificationsWidget" }) },
                // NotificationSwitchItem.Toggle: GetComponent<SettingsItem>()
                { "UI.NScreens.NotificationSwitchItem", (null, null, new[] { "UI.NScreens.SettingsItem" }) },
                // CommunityWidget._facebookButton: its own button (the social login button of the same field name hides itself)
                { "UI.NScreens.CommunityWidget._facebookButton", ("communityFacebookButton", null, new string[0]) },
                // RewardCenterList: its wrap content lies in the scroll view's panel; each row (RewardContainer) is a widget with
                // a table and an anchor widget, and copies its item template (GetComponent<RewardCenterItem>())
                { "UI.NScreens.RewardCenterList._scrollView", (null, null, new[] { "UIPanel" }) },
                { "UI.NScreens.RewardCenterList._wrapContent", (null, "_scrollView", new string[0]) },
                { "UI.NScreens.RewardContainer", (null, null, new[] { "UIWidget" }) },
                // RewardItemFxPanel.UIPanel: Panel.GetComponent<UIPanel>() (a collected item flies over it)
                { "UI.NScreens.RewardItemFxPanel.Panel", (null, null, new[] { "UIPanel" }) },
                { "UI.NScreens.RewardContainer._itemsTable", (null, null, new[] { "UIWidget" }) },
                { "UI.NScreens.RewardContainer._tableAnchor", (null, null, new[] { "UIWidget" }) },
                { "UI.NScreens.RewardContainer._itemPrefab", (null, null, new[] { "UI.NScreens.RewardCenterItem", "UIWidget" }) },
                // BookmarkSlotsView: the slot list's wrap content lies in the scroll view's panel; each row is a widget
                { "UI.NScreens.NSubScreensBookmarks.BookmarkSlotsView._scrollView", (null, null, new[] { "UIPanel" }) },
                { "UI.NScreens.NSubScreensBookmarks.BookmarkSlotsView._wrapContent", (null, "_scrollView", new string[0]) },
                { "UI.NWidgets.V2.BookmarkSearchItemView", (null, null, new[] { "UIWidget" }) },
                // ReportHistoryList: the report's history list (earlier reports on the same enemy) lies in its scroll view's panel
                { "UI.NScreens.ReportHistoryList._scrollView", (null, null, new[] { "UIPanel" }) },
                { "UI.NScreens.ReportHistoryList._wrapContent", (null, "_scrollView", new string[0]) },
                { "UI.NScreens.ReportHistoryItem", (null, null, new[] { "UIWidget" }) },
                // ReportResourceWidget.OnClick: the tooltip prefab's GetComponent<TooltipReportResources>()
                { "UI.NScreens.ReportResourceWidget._tooltipPrefab", (null, null, new[] { "UI.NScreens.TooltipReportResources" }) },
                // a bookmark row shows one of its three slots (BookmarkSearchItemView.Refresh): a bookmark's labels and buttons lie in
                // the normal slot, the buy button and price in the additional one
                { "UI.NWidgets.V2.BookmarkSearchItemView._labelUserName", (null, "_normalSlot", new string[0]) },
                { "UI.NWidgets.V2.BookmarkSearchItemView._labelUserLevel", (null, "_normalSlot", new string[0]) },
                { "UI.NWidgets.V2.BookmarkSearchItemView._labelCommentary", (null, "_normalSlot", new string[0]) },
                { "UI.NWidgets.V2.BookmarkSearchItemView._labelCoordinatesX", (null, "_normalSlot", new string[0]) },
                { "UI.NWidgets.V2.BookmarkSearchItemView._labelCoordinatesY", (null, "_normalSlot", new string[0]) },
                { "UI.NWidgets.V2.BookmarkSearchItemView._buttonOpenContextMenu", (null, "_normalSlot", new string[0]) },
                { "UI.NWidgets.V2.BookmarkSearchItemView._buttonLocation", (null, "_normalSlot", new string[0]) },
                { "UI.NWidgets.V2.BookmarkSearchItemView._buttonBuySlot", (null, "_additionalSlot", new string[0]) },
                { "UI.NWidgets.V2.BookmarkSearchItemView._labelBuySlot", (null, "_additionalSlot", new string[0]) },
                // BaseScreenQuestsPanel.SetState switches each description's parent on or off: each lies in a container of its own
                { "UI.NScreens.NLocalMapScreen.BaseScreenQuestsPanel._recommendedDescription", (null, "_containerTransform", new string[0]) },
                { "UI.NScreens.NLocalMapScreen.BaseScreenQuestsPanel._completedDescription", (null, "_completedWidget", new string[0]) },
                // NBoostsDetailedView.ShowItems: a boost row's GetComponent<UIWidget>(); NBoostItem.Start: GetComponent<QUATELORAnimationStateManager>()
                { "UI.NScreens.NBoostsScreen.NBoostItem", (null, null, new[] { "UIWidget", "QUATELOR.Common.NAnimation.NAnimationController.QUATELORAnimationStateManager" }) },
                // the base screen's buff panel holds the shield buff item (NBuffItem: its button opens the boost categories)
                { "UI.NScreens.NLocalMapScreen.BaseScreen._buffPanel", (null, null, new[] { "UI.NWidgets.NMisc.NBuffItem" }) },
                // the base screen holds the reward centre's button (RewardCenterButton: its own button opens the screen)
                { "UI.NScreens.NLocalMapScreen.BaseScreen", (null, null, new[] { "UI.NScreens.RewardCenterButton", "UI.NScreens.NLocalMapScreen.BaseLeftMenuWidget" }) },
                // ShopScreenView: the wrap content lies in the scroll view's panel (NWrapContent.Init: CacheScrollView), and
                // each row is a widget (its GetComponent<UIRect>())
                { "UI.NScreens.NShopScreen.ShopScreenView._scrollView", (null, null, new[] { "UIPanel" }) },
                { "UI.NScreens.NShopScreen.ShopScreenView._wrapContent", (null, "_scrollView", new string[0]) },
                { "UI.NScreens.NShopScreen.NShopItem", (null, null, new[] { "UIWidget" }) },
                // NShopItem.Awake: Content.GetComponent<ViewStateControllerShopListItem>() (the row's buy/use states)
                { "UI.NScreens.NShopScreen.NShopItem.Content", (null, null, new[] { "ViewStateControllerShopListItem" }) },
                // NQuestScreenV2View.QuestsLoaded: each quest item's GetComponent<NQuestSizePositionAnimatedFollowWidgetComponent>()
                { "UI.NWidgets.V2.NQuestListItemDataView", (null, null, new[] { "QUATELOR.Widgets.NQuestSizePositionAnimatedFollowWidgetComponent" }) },
                // TutorialStandaloneWidget: its buttons take input while the tutorial holds it back (UICamera.RequiredTags
                // "Tutorial"); OnSimulationAllowedHandler: _completeBtn.GetComponent<BoxCollider>()
                { "UI.NStandalones.TutorialStandaloneWidget._continueBtn", (null, null, new[] { "QUATELOR.Common.NTags.UITag" }) },
                { "UI.NStandalones.TutorialStandaloneWidget._completeBtn", (null, null, new[] { "UnityEngine.BoxCollider", "QUATELOR.Common.NTags.UITag" }) },
                // BuildingMenuView.OnActivated: MenuShadow.GetComponent<MeshRenderer>().material (the backdrop it fades)
                { "Game.LocalMode.LocalMapGameMode.MenuShadow", (null, null, new[] { "UnityEngine.MeshRenderer" }) },
                // NBaseAutoResizableVerticalList.Container: GetComponent<UIWidgetContainer>() (the building screen's benefit and requirement lists)
                { "UI.NScreens.NBuildingScreen.NBenefitsList", (null, null, new[] { "UITable" }) },
                { "UI.NScreens.NBuildingScreen.NRequirementsList", (null, null, new[] { "UITable" }) },
                // NBaseAutoResizableVerticalList.CreateItem: the row's GetComponent<UIRect>() is anchored to the list
                { "UI.NScreens.NBuildingScreen.Items.NBenefitListItem", (null, null, new[] { "UIWidget" }) },
                { "UI.NScreens.NBuildingScreen.Items.NRequirementListItem", (null, null, new[] { "UIWidget" }) },
                { "UI.NScreens.NBuildingScreen.Items.NResourcesRequirementListItem", (null, null, new[] { "UIWidget" }) },
                // UnlockRequirementsPanel: each requirement row is the prefab's UnlockRequirementWidget
                { "UI.NScreens.ShipyardScreen.Widgets.UnlockRequirementsPanel._requirementWidgetPrefab", (null, null, new[] { "UI.NScreens.ShipyardScreen.Widgets.UnlockRequirementWidget" }) },
                // AnchorToLargest, DamageStatsView: GetComponent<UIWidget>()
                { "UI.NScreens.ShipyardScreen.Widgets.AnchorToLargest", (null, null, new[] { "UIWidget" }) },
                // DamageStatsView: GetComponent<UIWidget>().Invalidate
                { "UI.NScreens.ShipyardScreen.Widgets.DamageStatsView", (null, null, new[] { "UIWidget" }) },
                // DamageStatsView: each bonus row is the prefab's DamageBonusItem
                { "UI.NScreens.ShipyardScreen.Widgets.DamageStatsView._itemPrefab", (null, null, new[] { "UI.NScreens.ShipyardScreen.Tooltips.OnPressVisibilityController", "UI.NScreens.DamageBonusItem" }) },
                // DamageStatsView: the tooltip content's TooltipTextContent
                { "UI.NScreens.ShipyardScreen.Widgets.DamageStatsView._tooltipContentPrefab", (null, null, new[] { "UI.NScreens.TooltipTextContent" }) },
                // TooltipContainer: GetComponent<UIPanel>()
                { "UI.NScreens.ShipyardScreen.Tooltips.TooltipContainer", (null, null, new[] { "UIPanel" }) },
                // TooltipContainerBuffContentWidget.Widget: GetComponent<UIWidget>() (the buff tooltip's height)
                { "UI.NStandalones.TooltipContainerContent.TooltipContainerBuffContentWidget", (null, null, new[] { "UIWidget" }) },
                // ShipyardProgressStateView: _speedUpButton.GetComponent<NLocalizedButton>()
                { "UI.NScreens.ShipyardScreen.States.ShipyardProgressStateView._speedUpButton", (null, null, new[] { "QUATELOR.Widgets.Buttons.NLocalizedButton" }) },
                // ShipyardItemsPanel: _scrollView.GetComponent<UIPanel>().width
                { "UI.NScreens.ShipyardScreen.Widgets.ShipyardItemsPanel._scrollView", (null, null, new[] { "UIPanel" }) },
                // ShipyardScreenView: the tooltip prefabs' TooltipOrderVolumeContent and UILabel
                { "UI.NScreens.ShipyardScreen.ShipyardScreenView._productionTooltipContentPrefab", (null, null, new[] { "UI.NScreens.ShipyardScreen.Tooltips.TooltipOrderVolumeContent" }) },
                // ShipyardScreenView: the defence tooltip's UILabel
                { "UI.NScreens.ShipyardScreen.ShipyardScreenView._defenceTooltipContentPrefab", (null, null, new[] { "UILabel" }) },
                // ShipyardScreenView.Subscribe: the defence tooltip's controller raises ShowTooltip (OnShowDefenceTooltip) on a click
                { "UI.NScreens.ShipyardScreen.ShipyardScreenView._defenceTooltipController", (null, null, new[] { "UI.NScreens.ShipyardScreen.Tooltips.OnClickVisibilityController" }) },
                // ShipRenderedCard.InitParent: the card's own rect (a widget) is anchored to its parent
                { "UI.NWidgets.ShipRenderedCard.ShipRenderedCard._rectOwn", (null, null, new[] { "UIWidget" }) },
                // UIRenderTexture.GetRenderTexHeight: the render object sits in a UITexture (FindInParents)
                { "UI.NWidgets.ShipRenderedCard.ShipRenderedCard._transformObjectRender", (null, null, new[] { "UITexture" }) },
                // UnitCardFxController: the rendered unit's Renderer takes the locked material
                { "QUATELOR.Common.UIRenderTexture.targetObject", (null, null, new[] { "UnityEngine.MeshRenderer" }) },
                // NFleetRapidFireItem.Awake: GetComponent<OnPressVisibilityController>()
                { "UI.NScreens.NFleetConstructionScreen.Items.NFleetRapidFireItem", (null, null, new[] { "UI.NScreens.ShipyardScreen.Tooltips.OnPressVisibilityController" }) },
                // NSpeedupContextUseScreen: the items' wrap list sits in the scroll view (NGUI finds its panel and scroll view in
                // the parents)
                { "UI.NScreens.NSpeedupContextUseScreen.NSpeedupContextUseScreen._scrollView", (null, null, new[] { "UIPanel" }) },
                { "UI.NScreens.NSpeedupContextUseScreen.NSpeedupContextUseScreen._listWrapper", (null, "_scrollView", new string[0]) },
                // NContextUseListItem.Awake: Content.GetComponent<ViewStateControllerWithPresetup>() switches the row's buy/use state
                { "QUATELOR.Common.NContextUseListItem.Content", (null, null, new[] { "ViewStateControllerShopListItem" }) },
                // the header's home button carries HomeButton (LateUpdate picks its state; OnHomeButtonPress, see Clicks) and its state controller
                { "UI.NStandalones.Header.HeaderStandaloneWidgetView.HomeButton", (null, null, new[] { "UI.NWidgets.NMisc.HomeButton", "ViewStateControllerHomeButton" }) },
                // UIGalaxyObject.Awake: GetComponent<ViewStateController>() (the map label's size and shield states)
                { "UI.NScreens.NGlobalMapScreen.Entities.UIGalaxyObject", (null, null, new[] { "Nordanor.VSM.ViewStateController" }) },
                // MapObjectPopupContextMenuButton.AnimatedAlpha: GetComponent<AnimatedAlpha>()
                { "MapObjectPopupContextMenuButton", (null, null, new[] { "AnimatedAlpha" }) },
                // NTechnologiesScreenTechCard.Button: GetComponent<UIButton>() (a tap on a technology's card opens it)
                { "UI.NScreens.NTechnologiesScreen.Items.NTechnologiesScreenTechCard", (null, null, new[] { "UIButton" }) },
                // NTechnologiesScreen: the tree's wrap content lies in the scroll view's panel (NWrapContent.Init: CacheScrollView)
                { "UI.NScreens.NTechnologiesScreen.NTechnologiesScreen._scrollView", (null, null, new[] { "UIPanel" }) },
                { "UI.NScreens.NTechnologiesScreen.NTechnologiesScreen._wrapContent", (null, "_scrollView", new string[0]) },
                // SettingsSubScreenView: each page's controls lie in its section (_screenModes[(int)SettingsMode]): the main page's
                // buttons, the language page's system and chat buttons, the avatar, system language and chat region selections
                { "UI.NScreens.SettingsSubScreenView._buttonEditAvatar", (null, ".screenModes0", new string[0]) },
                { "UI.NScreens.SettingsSubScreenView._languageButton", (null, ".screenModes0", new string[0]) },
                { "UI.NScreens.SettingsSubScreenView._parametersButton", (null, ".screenModes0", new string[0]) },
                { "UI.NScreens.SettingsSubScreenView._communityButton", (null, ".screenModes0", new string[0]) },
                { "UI.NScreens.SettingsSubScreenView._supportButton", (null, ".screenModes0", new string[0]) },
                { "UI.NScreens.SettingsSubScreenView._notificationsButton", (null, ".screenModes0", new string[0]) },
                { "UI.NScreens.SettingsSubScreenView._languageSystemButton", (null, ".screenModes1", new string[0]) },
                { "UI.NScreens.SettingsSubScreenView._languageChatButton", (null, ".screenModes1", new string[0]) },
                { "UI.NScreens.SettingsSubScreenView._avatarSelection", (null, ".screenModes4", new string[0]) },
                { "UI.NScreens.SettingsSubScreenView._languageSelection", (null, ".screenModes6", new string[0]) },
                { "UI.NScreens.SettingsSubScreenView._languageChatSelection", (null, ".screenModes7", new string[0]) },
                // RateUsSubScreenView: the offer's buttons, the questions and the store button lie in their sections (_screenModes[(int)RateUsMode])
                { "UI.NScreens.RateUsSubScreenView._buttonLetsStart", (null, ".screenModes0", new string[0]) },
                { "UI.NScreens.RateUsSubScreenView._buttonNoThanks", (null, ".screenModes0", new string[0]) },
                { "UI.NScreens.RateUsSubScreenView._questionState", (null, ".screenModes1", new string[0]) },
                { "UI.NScreens.RateUsSubScreenView._buttonGoToStore", (null, ".screenModes2", new string[0]) },
                { "UI.NScreens.RateUsSubScreenView._buttonOk", (null, ".screenModes3", new string[0]) },
                // BaseLeftMenuWidget: the merge news button lies in the object that the widget shows while there is news
                { "UI.NScreens.NLocalMapScreen.BaseLeftMenuWidget.ButtonNewsServer", (null, "ButtonNewsGameObject", new string[0]) },
                // SocialNetworksSettings: the settings' main page shows the avatar and a sign-in button for each network
                { "UI.NScreens.SettingsSubScreenViewStateController._screenModes[0]", (null, null, new[] { "UI.NScreens.SocialNetworksSettings" }) },
                // LeagueChestTexture.Setup: the league's chest prefab's GetComponent<LeagueChestRenderObject>() (its RenderTexture:
                // GetComponentInChildren<UIRenderTexture>())
                { "UI.NScreens.LeagueScreen.LeagueChestTexture._chestPrefabs", (null, null, new[] { "UI.NScreens.LeagueChestRenderObject", "QUATELOR.Common.UIRenderTexture" }) },
                // LeagueRewardList.GetItem: each copy of the reward tile template's GetComponent<RewardItemFxContainer>()
                { "UI.NScreens.LeagueRewardScreen.LeagueRewardList._rewardItemPrefab", (null, null, new[] { "UI.NScreens.LeagueRewardScreen.RewardItemFxContainer", "UIWidget" }) },
                // LeagueRewardList.SetWidgetHeight, GetVerticalOffset: the list's GetComponent<UIWidget>()
                { "UI.NScreens.LeagueRewardScreen.LeagueRewardList", (null, null, new[] { "UIWidget" }) },
                // NShopItem.TryDisplayButtonApply: a locked chest's line lies on its notificator button (shown only for that chest)
                { "UI.NScreens.NShopScreen.NShopItem.LabelItemNotificator", (null, "ButtonNotificator", new string[0]) },
                // SendFleetUnitsList.SelectItem: a unit row's GetComponent<UIWidget>() scrolled into the list's panel (ListHelper.ScrollIntoView)
                { "UI.NScreens.NFleetSendScreen.NSendFleetScreenShipItem", (null, null, new[] { "UIWidget" }) },
                { "UI.NScreens.SendFleetUnitsList._shipScrollview", (null, null, new[] { "UIPanel" }) },
                // EnemyFleetList.CreateItems: Instantiate(_itemPrefab).GetComponent<EnemyFleetItem>() (a spied unit of the target)
                { "UI.NScreens.EnemyFleetList._itemPrefab", (null, null, new[] { "UI.NScreens.EnemyFleetItem" }) },
                // EnemyFleetItem.ShowTooltip: the tooltip prefab's GetComponent<TooltipUnitInfo>() (a spied unit's attack and armour)
                { "UI.NScreens.EnemyFleetItem._tooltipPrefab", (null, null, new[] { "UI.NScreens.TooltipUnitInfo" }) },
                // NSendFleetHeaderInfoItem.ShowFleetVolumeTooltip: the tooltip prefab's GetComponent<UILabel>() (the fleet volume's text)
                { "UI.NScreens.NFleetSendScreen.NSendFleetHeaderInfoItem._tooltipPrefab", (null, null, new[] { "UILabel" }) },
                // NSendFleetSpeedItem.OnEnable: the speed tooltip's controller raises ShowTooltip (OnShowTooltip) on a click
                { "UI.NScreens.NFleetSendScreen.NSendFleetSpeedItem._speedTooltipController", (null, null, new[] { "UI.NScreens.ShipyardScreen.Tooltips.OnClickVisibilityController" }) },
                // AgressorWidget (the user's own aggressor time after an attack): no code holds it, the header's prefab carries it
                { "UI.NStandalones.Header.HeaderStandaloneWidgetView", (null, null, new[] { "UI.NScreens.AgressorWidget" }) },
                { "UI.NScreens.AgressorWidget._timeLabel", (null, "_content", new string[0]) },
                { "UI.NScreens.AgressorWidget._showTooltipButton", (null, "_content", new string[0]) },
                // AgressorWidget.OnTooltipButtonClick: the tooltip prefab's GetComponent<TooltipTextContent>()
                { "UI.NScreens.AgressorWidget._tooltipPrefab", (null, null, new[] { "UI.NScreens.TooltipTextContent" }) },
                // LeagueSystemList.CreateLeagueItems: the league item prefab's GetComponent<LeagueSystemItem>(), GetComponent<UIWidget>();
                // GetPullDistance: the scroll view's panel
                { "UI.NScreens.LeagueSystemScreen.LeagueSystemList._leagueItemPrefab", (null, null, new[] { "UI.NScreens.LeaguesSystemScreen.LeagueSystemItem", "UIWidget" }) },
                { "UI.NScreens.LeagueSystemScreen.LeagueSystemList._scrollView", (null, null, new[] { "UIPanel" }) },
                // LeagueSystemInfoWidget.SetWidthByContents: GetComponent<UIWidget>(); ShowTooltip: the tooltip prefab's GetComponent<UILabel>()
                { "UI.NScreens.LeagueSystemScreen.LeagueSystemInfoWidget", (null, null, new[] { "UIWidget" }) },
                { "UI.NScreens.LeagueSystemScreen.LeagueSystemInfoWidget._tooltipContentPrefab", (null, null, new[] { "UILabel" }) },
                // SetWidthByContents: _helpshiftButton.UpdateAnchors() (a widget: the field's type UIRect is abstract)
                { "UI.NScreens.LeagueSystemScreen.LeagueSystemInfoWidget._helpshiftButton", (null, null, new[] { "UIWidget" }) },
                // LeagueScreenView.CreateRenderPool: the pool prefab's GetComponent<LeagueRenderObjectsPool>(); its emblem and chest
                // prefabs, one for each league level (SetupMark, SetupChest: GetComponent<LeagueMarkRenderObject / LeagueChestRenderObject>())
                { "UI.NScreens.LeagueScreen.LeagueScreenView._renderPoolPrefab", (null, null, new[] { "UI.NScreens.LeagueRenderObjectsPool" }) },
                { "UI.NScreens.LeagueRenderObjectsPool._markPrefabs", (null, null, new[] { "UI.NScreens.LeagueMarkRenderObject", "QUATELOR.Common.UIRenderTexture" }) },
                { "UI.NScreens.LeagueRenderObjectsPool._chestPrefabs", (null, null, new[] { "UI.NScreens.LeagueChestRenderObject", "QUATELOR.Common.UIRenderTexture" }) },
                // LeagueTopEntitiesWidget.Setup: the podium prefab's GetComponent<LeagueTopEntitiesRenderObject>() (its RenderTexture:
                // GetComponentInChildren<UIRenderTexture>())
                { "UI.NScreens.LeagueScreen.Widgets.LeagueTopEntitiesWidget._topPlayersPrefab", (null, null, new[] { "UI.NScreens.LeagueScreen.LeagueTopEntitiesRenderObject", "QUATELOR.Common.UIRenderTexture" }) },
                // LeagueRewardList.DeployItemsCoroutine: the fx prefabs' GetComponent<ItemTeleportFx>()
                { "UI.NScreens.LeagueRewardScreen.LeagueRewardList._teleportFxPrefab", (null, null, new[] { "UI.NScreens.ItemTeleportFx" }) },
                { "UI.NScreens.LeagueRewardScreen.LeagueRewardList._chestFxPrefab", (null, null, new[] { "UI.NScreens.ItemTeleportFx" }) },
                // EventRewardsView.ShowActiveMilestone: the milestone row's GetComponent<FoldWidgetComponent>()
                { "UI.NScreens.EventsScreen.EventRewardsMilestoneRewardView", (null, null, new[] { "QUATELOR.Widgets.FoldWidgetComponent" }) },
                // EventRulesListItem.Widget: GetComponent<UIWidget>() (the rule row's height)
                { "UI.NSubScreens.EventRulesSubScreen.EventRulesListItem", (null, null, new[] { "UIWidget" }) },
                // NWrapContent.Init: each rating row's GetComponent<UIRect>() (its anchors)
                { "UI.NWidgets.V2.WidgetRatingListItem", (null, null, new[] { "UIWidget" }) },
                // EventCorpRatingsSubScreenView: the wrap content lies in the scroll view's panel
                { "UI.NSubScreens.EventCorpRatingsSubScreen.EventCorpRatingsSubScreenView._scrollView", (null, null, new[] { "UIPanel" }) },
                { "UI.NSubScreens.EventCorpRatingsSubScreen.EventCorpRatingsSubScreenView._wrapContent", (null, "_scrollView", new string[0]) },
                // NResourcesContextUseScreen: the items' wrap list sits in the scroll view; AddLackResourcesWidget copies the lack
                // widget prefab and takes its NLackResourcesWidget
                { "UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreen._scrollView", (null, null, new[] { "UIPanel" }) },
                { "UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreen._listWrapper", (null, "_scrollView", new string[0]) },
                { "UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreen._lackOfResourcesWidget", (null, null, new[] { "UIWidget", "UI.NScreens.NResourcesContextUseScreen.NLackResourcesWidget" }) },
                // NSubsequentsSubScreen.AddSubsequent: GetComponentInChildren<UIDragScrollView>() of each row
                { "UI.NSubScreens.NSubsequentsSubScreen.NSubsequentItem", (null, null, new[] { "UIWidget", "UIDragScrollView" }) },
                // WidgetShipItemsScroller: the repair workshop's ship grid sits in its wrapper widget (NGridWidget.ShellWidget is the
                // grid's parent's widget); each ship item is a copy of the item prefab
                { "UI.NScreens.NWarpComplexScreen.Widgets.WidgetShipItemsScroller._grid", (null, "_gridWrapperWidget", new string[0]) },
                { "UI.NScreens.NWarpComplexScreen.Widgets.WidgetShipItemsScroller._shipItemPrefab", (null, null, new[] { "UIWidget", "UI.NWidgets.V2.NWidgetUnitSimpleItem" }) },
                // RepairWorkshopView.Subscribe: the occupied space tooltip's controller raises ShowTooltip (OnTooltipShow) on a click
                { "UI.NScreens.NWarpComplexScreen.Views.RepairWorkshopView._tooltipController", (null, null, new[] { "UI.NScreens.ShipyardScreen.Tooltips.OnClickVisibilityController" }) },
                // RepairWorkshopView.OnTooltipShow: the tooltip prefab's GetComponent<UILabel>()
                { "UI.NScreens.NWarpComplexScreen.Views.RepairWorkshopView._tooltipContentPrefab", (null, null, new[] { "UILabel" }) },
                // RallySlotListsController.Setup: the lists' container (a UIRect: the scene's is a widget) moves its bottom anchor
                { "UI.NScreens.RallySlotListsController._listsContainer", (null, null, new[] { "UIWidget" }) },
                // RallySlotsList.CreateSlotItem: each slot's copy of the item prefab, GetComponent<RallySlotItem>(), <MultiDragController>(),
                // <FoldingWidget>(), anchored by its widget (ListHelper.AnchorItemToList); the buy item, no-info item and enemy progress too
                { "UI.NScreens.RallySlotsList._slotItemPrefab", (null, null, new[] { "UIWidget", "UI.NScreens.RallySlotItem", "UI.NScreens.MultiDragController", "UI.NScreens.FoldingWidget" }) },
                { "UI.NScreens.RallySlotsList._buyItem", (null, null, new[] { "UIWidget", "UI.NScreens.MultiDragController" }) },
                { "UI.NScreens.RallySlotsList._noInfoItem", (null, null, new[] { "UIWidget" }) },
                { "UI.NScreens.RallySlotsList._enemyFlightProgress", (null, null, new[] { "UIWidget" }) },
                // UnitsPreviewList.Setup: each unit's copy of the item prefab, GetComponent<RallyUnitItem>()
                { "UI.NScreens.UnitsPreviewList._unitItemPrefab", (null, null, new[] { "UI.NScreens.RallyUnitItem" }) },
                // WarpBeaconsScrollerView.InstantiateCell: AddChild(cells, _warpBeaconCellPrefab).GetComponent<WarpBeaconCellView>() (one cell a warp slot)
                { "UI.NScreens.NWarpComplexScreen.Views.WarpBeaconsScrollerView._warpBeaconCellPrefab", (null, null, new[] { "UIWidget", "UI.NScreens.NWarpComplexScreen.Views.WarpBeaconCellView" }) },
                // MerryGoRoundWidget.Instantiate / Init<WarpBeaconCellContentView>: each carousel target's GetComponent<MerryGoRoundTargetWidget>(), GetComponent<T>()
                { "QUATELOR.Widgets.MerryGoRoundWidget._prefabTarget", (null, null, new[] { "UIWidget", "UnityEngine.Animator", "QUATELOR.Widgets.MerryGoRoundTargetWidget", "UI.NScreens.NWarpComplexScreen.Views.WarpBeaconCellContentView" }) },
                // SoftTutorialPanelWidget.Activate: GetComponent<SoftTutorialPanelWidgetContext>() (its OK button and description)
                { "UI.NScreens.NWarpComplexScreen.WarpBeacons.SoftTutorialPanelWidget", (null, null, new[] { "UI.NScreens.NWarpComplexScreen.WarpBeacons.SoftTutorialPanelWidgetContext" }) },
                // BuildingTimelinesView.GetTimelineView: AddChild(table, _timelineViewPrefab).GetComponent<BuildingTimelineView>() (the building menu's process rows)
                { "UI.NScreens.NLocalMapScreen.BuildingTimelinesView._timelineViewPrefab", (null, null, new[] { "UIWidget", "UI.NScreens.NLocalMapScreen.BuildingTimelineView" }) },
                // BuildingTimelinesView.ShowOfferButton: AddChild(table, _buttonGoOffer).GetComponent<NBaseButton>(), <BuildingMenuButtonOfferActivateSecondLine>()
                { "UI.NScreens.NLocalMapScreen.BuildingTimelinesView._buttonGoOffer", (null, null, new[] { "UIWidget", "QUATELOR.Widgets.Buttons.NBaseButton", "BuildingMenuButtonOfferActivateSecondLine" }) },
            };

        /// <summary>Lists that the scene fills with rows (a wrap content's children), keyed "Type.field": how many rows and
        /// the component that the code takes from each.</summary>
        static readonly Dictionary<string, (int Count, string Component)> Rows = new Dictionary<string, (int, string)>
        {
            // ShopScreenView.OnItemInitialize: each row's GetComponent<NShopItem>()
            { "UI.NScreens.NShopScreen.ShopScreenView._wrapContent", (4, "UI.NScreens.NShopScreen.NShopItem") },
            // LeagueEntityList.OnItemInitialize: each row's GetComponent<LeagueEntityItem>()
            { "UI.NScreens.LeagueScreen.Widgets.LeagueEntityList._wrapContent", (4, "UI.NScreens.LeagueScreen.Widgets.LeagueEntityItem") },
            // RewardCenterList.OnInitializeItem: each row's GetComponent<RewardContainer>()
            { "UI.NScreens.RewardCenterList._wrapContent", (2, "UI.NScreens.RewardContainer") },
            // BookmarkSlotsView.ItemInitializing: each row's GetComponent<BookmarkSearchItemView>() (a bookmark, an empty or a buy slot)
            { "UI.NScreens.NSubScreensBookmarks.BookmarkSlotsView._wrapContent", (4, "UI.NWidgets.V2.BookmarkSearchItemView") },
            // ReportHistoryList: each row's GetComponent<ReportHistoryItem>() (an earlier report on the same enemy)
            { "UI.NScreens.ReportHistoryList._wrapContent", (3, "UI.NScreens.ReportHistoryItem") },
            // EventRatingsView.ItemInitializing, EventCorpRatingsSubScreenView: each row's GetComponent<WidgetRatingListItem>()
            { "UI.NScreens.EventsScreen.EventRatingsView._wrapContent", (4, "UI.NWidgets.V2.WidgetRatingListItem") },
            { "UI.NSubScreens.EventCorpRatingsSubScreen.EventCorpRatingsSubScreenView._wrapContent", (4, "UI.NWidgets.V2.WidgetRatingListItem") },
        };

        /// <summary>Lists of components that the scene fills with the rows of another field's object, keyed "Type.field": that field.</summary>
        static readonly Dictionary<string, string> Lists = new Dictionary<string, string>
        {
            // RewardCenterList.Subscribe: each row's RewardUpdated
            { "UI.NScreens.RewardCenterList._rewardContainers", "_wrapContent" },
        };

        /// <summary>Fields, keyed "Type.field", that hold a prefab asset (an item template that the code copies), not an object
        /// of the screen: it runs only in its copies.</summary>
        static readonly HashSet<string> Assets = new HashSet<string>
        {
            "UI.NScreens.NPromoScreen.NPromoOffersScreen._offerWidgetPrefab",
            "UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreen._lackOfResourcesWidget",
            "UI.NScreens.NWarpComplexScreen.Widgets.WidgetShipItemsScroller._shipItemPrefab",
            "UI.NScreens.NWarpComplexScreen.Views.RepairWorkshopView._tooltipContentPrefab",
            "UI.NScreens.PromoOfferWidget._rewardItemPrefab",
            "UI.NScreens.ItemIconWidget._tooltipContentPrefab",
            "UI.NScreens.PromoRewardSubScreenView._rewardItemPrefab",
            "UI.NScreens.RewardContainer._itemPrefab",
            "UI.NScreens.UnitPresetList._itemPrefab",
            "UI.NScreens.NQuestScreenV2View._questPref",
            // ReportsListView.Rebuild: Instantiate(_itemPrefab) for each row of the reports list
            "UI.NScreens.ReportsListView._itemPrefab",
            // NWrapContent.Init takes every child as a row (ShopScreenView.OnItemInitialize: GetComponent<NShopItem>()):
            // the scene's item prototype is a prefab, and its widget is the wrap content's own, not children of it
            "QUATELOR.Widgets.WrapContent.NWrapContent.WrapItemPrototype",
            "QUATELOR.Widgets.WrapContent.NWrapContent._widget",
            // the chest screen's reward tile template (LeagueRewardList.GetItem copies it)
            "UI.NScreens.LeagueRewardScreen.LeagueRewardList._rewardItemPrefab",
            "UI.NScreens.LeagueSystemScreen.LeagueSystemList._leagueItemPrefab",
            "UI.NScreens.LeagueSystemScreen.LeagueSystemInfoWidget._tooltipContentPrefab",
            "UI.NScreens.LeagueScreen.LeagueScreenView._renderPoolPrefab",
            "UI.NScreens.LeagueScreen.Widgets.LeagueTopEntitiesWidget._topPlayersPrefab",
            "UI.NSubScreens.EventRulesSubScreen.EventRulesSubScreenView._itemPrefab",
            "UI.NScreens.LeagueRewardScreen.LeagueRewardList._teleportFxPrefab",
            "UI.NScreens.LeagueRewardScreen.LeagueRewardList._chestFxPrefab",
            // RallySlotsList.CreateSlotItem: Instantiate(_slotItemPrefab) for each slot of a rally side
            "UI.NScreens.RallySlotsList._slotItemPrefab",
            "UI.NScreens.UnitsPreviewList._unitItemPrefab",
            // CombinedMissionList.OnActivated: Instantiate(_itemPrefab) for each joint mission of the rally list
            "UI.NScreens.CombinedMissionList._itemPrefab",
            // the warp beacons' cell and carousel content templates (copied for each warp slot)
            "UI.NScreens.NWarpComplexScreen.Views.WarpBeaconsScrollerView._warpBeaconCellPrefab",
            "QUATELOR.Widgets.MerryGoRoundWidget._prefabTarget",
            "UI.NScreens.NLocalMapScreen.BuildingTimelinesView._timelineViewPrefab",
            "UI.NScreens.NLocalMapScreen.BuildingTimelinesView._buttonGoOffer",
            "UI.NScreens.AgressorWidget._tooltipPrefab",
            // the send fleet screen's tooltip prefabs (the header's volume text, a spied unit's info)
            "UI.NScreens.NFleetSendScreen.NSendFleetHeaderInfoItem._tooltipPrefab",
            "UI.NScreens.EnemyFleetItem._tooltipPrefab",
        };

        /// <summary>Item templates that a screen holds in a field and copies (Instantiate) for each entry of a list: their
        /// fields' blank objects are their own children, so that each copy shows its own entry.</summary>
        static readonly HashSet<string> Templates = new HashSet<string>
        {
            // NQuestScreenV2View._questPref: one copy for each quest
            "UI.NWidgets.V2.NQuestListItemDataView",
            // a tab's own button and states (the shop's six tabs)
            "QUATELOR.Widgets.NAnimatedTab",
            // ShopScreenView's rows
            "UI.NScreens.NShopScreen.NShopItem",
            // the base screen's buff item (its own button and sprites)
            "UI.NWidgets.NMisc.NBuffItem",
            // the promo screen's offer template and the reward icon template that it copies
            "UI.NScreens.PromoOfferWidget",
            // the resources screen's lack widget (one copy for each lacking resource)
            "UI.NScreens.NResourcesContextUseScreen.NLackResourcesWidget",
            // the repair workshop's ship items (one copy for each unit type)
            "UI.NWidgets.V2.NWidgetUnitSimpleItem",
            "UI.NScreens.ItemIconWidget",
            // the reward centre's rows and the item template that each row copies
            "UI.NScreens.RewardContainer",
            "UI.NScreens.RewardCenterItem",
            // ObjectsPool.Pop: each pool's Prefab is copied for each map object of its kind
            "Game.GlobalMode.Objects.Pools.ObjectsPool",
            // MapObjectPopupContextMenuMenu._mapObjectButtons: each action button shows its own action
            "MapObjectPopupContextMenuButton",
            // the chest screen's reward tiles: each copy shows its own reward
            "UI.NScreens.LeagueRewardScreen.RewardItemFxContainer",
            // ReportsListView's rows: each copy shows its own report
            "UI.NScreens.ReportsListItem",
            // BookmarkSlotsView's rows: each shows its own slot
            "UI.NWidgets.V2.BookmarkSearchItemView",
            // ReportHistoryList's rows
            "UI.NScreens.ReportHistoryItem",
            // LeagueSystemList.CreateLeagueItems: one copy of the league item for each league level
            "UI.NScreens.LeaguesSystemScreen.LeagueSystemItem",
            // EventRulesSubScreenView: the pool copies the rule row for each rule
            "UI.NSubScreens.EventRulesSubScreen.EventRulesListItem",
            // RallySlotsList's slot items: each copy shows its own slot
            "UI.NScreens.RallySlotItem",
            "UI.NScreens.RallyUnitItem",
            "UI.NScreens.RallyListItem",
            // the warp beacons' cells and their carousel contents: each copy shows its own slot
            "UI.NScreens.NWarpComplexScreen.Views.WarpBeaconCellView",
            "UI.NScreens.NWarpComplexScreen.Views.WarpBeaconCellContentView",
            // the building menu's process rows: each shows its own timeline
            "UI.NScreens.NLocalMapScreen.BuildingTimelineView",
            // the spied unit's tooltip prefab (one for each enemy list): its labels are its own children
            "UI.NScreens.TooltipUnitInfo",
        };

        /// <summary>Fields ("Type.field") that get their blank object below the depth limit too.</summary>
        static readonly HashSet<string> Deep = new HashSet<string>
        {
            // NTableWrapper.Refresh reads _container's children (the events screen's milestone level widgets lie deep)
            "QUATELOR.Widgets.Tables.NTableWrapper._container",
            "UI.NWidgets.V2.WidgetRomanNumbers._tableWrapper",
            // ScrollViewMultipleShowHideViewComponent.OnActivated: the events screen's rewards and ratings views lie deep
            "Assets.Scripts.QUATELOR.Common.ViewComponents.ScrollViewMultipleShowHideViewComponent._scrollView",
            "Assets.Scripts.QUATELOR.Common.ViewComponents.ScrollViewMultipleShowHideViewComponent._forcedBoundsWidget",
        };

        /// <summary>Serialized values (not objects) that the scene files hold, keyed "Type.field", as JSON of the field's type.</summary>
        static readonly Dictionary<string, string> Values = new Dictionary<string, string>
        {
            // the tag that the tutorial widget's buttons carry (TutorialHelper.EnterTutorialMode requires "Tutorial")
            { "QUATELOR.Common.NTags.UITag.TagID", @"""Tutorial""" },
            // the shop's tabs: their groups (ShopScreenView.TabGroupMain, TagGroupCategory) and ids (HeaderTab, CategoryTab)
            { "UI.NScreens.NShopScreen.ShopScreenView._shopTab._groupId", @"""ShopHeaderTabGroup""" },
            { "UI.NScreens.NShopScreen.ShopScreenView._shopTab._id", "0" },
            // the tree slot's connector pivot (NTechnologiesScreenWrapCellItem._connectorPivots[0]): Connector.MidSoloMid
            { "UI.NScreens.NTechnologiesScreen.Items.NTechnologiesScreenWrapCellItem._connectorPivots[0].ConnectorType", "6" },
            { "UI.NScreens.NShopScreen.ShopScreenView._inventoryTab._groupId", @"""ShopHeaderTabGroup""" },
            { "UI.NScreens.NShopScreen.ShopScreenView._inventoryTab._id", "1" },
            { "UI.NScreens.NShopScreen.ShopScreenView._resourcesTab._groupId", @"""ShopTabGroup""" },
            { "UI.NScreens.NShopScreen.ShopScreenView._resourcesTab._id", "0" },
            { "UI.NScreens.NShopScreen.ShopScreenView._investigationTab._groupId", @"""ShopTabGroup""" },
            { "UI.NScreens.NShopScreen.ShopScreenView._investigationTab._id", "1" },
            { "UI.NScreens.NShopScreen.ShopScreenView._battleTab._groupId", @"""ShopTabGroup""" },
            { "UI.NScreens.NShopScreen.ShopScreenView._battleTab._id", "2" },
            { "UI.NScreens.NShopScreen.ShopScreenView._timeReduceTab._groupId", @"""ShopTabGroup""" },
            { "UI.NScreens.NShopScreen.ShopScreenView._timeReduceTab._id", "3" },
            // NBoostItem.RefreshItem: its row's animation states (SM_BoostItemCategory: SM_Activation, Active or Standby)
            { "QUATELOR.Common.NAnimation.NAnimationController.QUATELORAnimationStateManager.StateInfos",
                @"[ { ""Name"": ""SM_Activation"", ""Index"": 0, ""CurrentState"": ""Standby"", ""DefaultState"": ""Standby"", ""AvaliableStates"": [ ""Active"", ""Standby"" ], ""AvaliableStateTimings"": [ 0, 0.5 ] } ]" },
            // RewardContainer.SetItemsWidth: the items table's columns (two items a row)
            { "UI.NScreens.RewardContainer._itemsTable.columns", "2" },
            // RecommendedQuestWidget.ShowBuild / ShowProduce set up the first render texture of the quest's visuals
            { "QUATELOR.Common.NRenderTextureMasterWidget._renderTexturesData", @"[ { ""BundleName"": """", ""ContentPath"": """" } ]" },
            // MapProvidersController.Init takes an entry for each provider type; each provider runs while the
            // map's relative zoom (0 nearest .. 1 farthest) is in its band (the three flight layers one after another:
            // all fleets with their ship formations near, a limited number farther, own and allies' lines only farthest)
            { "Game.GlobalMode.GlobalMapGameMode.ProvidersParams", @"{ ""LabelRectParams"": { ""Width"": 1, ""Height"": 0.25, ""YOffset"": 0 }, ""Providers"": [
                { ""Type"": ""SolarLoad"", ""Condition"": { ""Measure"": ""Relative"", ""MinThreshold"": 0, ""MaxThreshold"": 2 } },
                { ""Type"": ""FlightsFull"", ""Condition"": { ""Measure"": ""Relative"", ""MinThreshold"": 0, ""MaxThreshold"": 0.5 } },
                { ""Type"": ""FlightsFullLimited"", ""Condition"": { ""Measure"": ""Relative"", ""MinThreshold"": 0.5, ""MaxThreshold"": 0.8 } },
                { ""Type"": ""FlightsOwnAllies"", ""Condition"": { ""Measure"": ""Relative"", ""MinThreshold"": 0.8, ""MaxThreshold"": 2 } },
                { ""Type"": ""MaxZoom"", ""Condition"": { ""Measure"": ""Relative"", ""MinThreshold"": 0, ""MaxThreshold"": 0.3 } },
                { ""Type"": ""Matchmaking"", ""Condition"": { ""Measure"": ""Relative"", ""MinThreshold"": 0.3, ""MaxThreshold"": 2 } },
                { ""Type"": ""SolarsMeshesVisible"", ""Condition"": { ""Measure"": ""Relative"", ""MinThreshold"": 0, ""MaxThreshold"": 2 } },
                { ""Type"": ""EntitiesMeshesVisible"", ""Condition"": { ""Measure"": ""Relative"", ""MinThreshold"": 0, ""MaxThreshold"": 2 } },
                { ""Type"": ""NpcsMeshesVisible"", ""Condition"": { ""Measure"": ""Relative"", ""MinThreshold"": 0, ""MaxThreshold"": 2 } },
                { ""Type"": ""LabelVisibilityToggler"", ""Condition"": { ""Measure"": ""Relative"", ""MinThreshold"": 0, ""MaxThreshold"": 2 } },
                { ""Type"": ""LabelsFull"", ""Condition"": { ""Measure"": ""Relative"", ""MinThreshold"": 0, ""MaxThreshold"": 0.5 } },
                { ""Type"": ""LabelsNoFull"", ""Condition"": { ""Measure"": ""Relative"", ""MinThreshold"": 0.5, ""MaxThreshold"": 2 } },
                { ""Type"": ""FlightsBattlesVisible"", ""Condition"": { ""Measure"": ""Relative"", ""MinThreshold"": 0, ""MaxThreshold"": 2 } } ] }" },
            // MapVisualSettings: the options of each planet visual type (EntityInfoStaticResolver.GenerateVisualType: 1 to 8)
            { "Game.GlobalMode.MapVisualSettings._planetVisualOptions", "[" + string.Join(",", Enumerable.Range(1, 8).Select(type =>
                "{ \"_visualType\": " + type + ", \"_sizeRange\": { \"_min\": 1, \"_max\": 1 }, \"_offsets\": { \"x\": 0, \"y\": 0 } }")) + "]" },
            // NotificationsWidget: the push type of each switch (PushTypes.Attack, PushTypes.DailyEvents)
            { "UI.NScreens.NotificationsWidget._switchItems[0].NotificationType", "256" },
            { "UI.NScreens.NotificationsWidget._switchItems[1].NotificationType", "2" },
            // FleetVisualShipFormation: a ship type for each unit that flies (its models are art: blank, so no billboard is drawn)
            { "FleetVisualController.ShipTypes", "[" + string.Join(",", new[] { "LightFighter", "Cruiser", "Probe", "LightTransport" }.Select(id => "{ \"Id\": \"" + id + "\" }")) + "]" },
            // FleetVisualController: the formations' appear curves (rising) and their zoom curves (flat)
            { "FleetVisualController.FormationAppearCurve", @"{ ""keys"": [ { ""time"": 0, ""value"": 0 }, { ""time"": 1, ""value"": 1 } ] }" },
            { "FleetVisualController.ShipAppearCurve", @"{ ""keys"": [ { ""time"": 0, ""value"": 0 }, { ""time"": 1, ""value"": 1 } ] }" },
            { "FleetVisualController.zoomFormationScaleCurve", @"{ ""keys"": [ { ""time"": 0, ""value"": 1 }, { ""time"": 1, ""value"": 1 } ] }" },
            { "FleetVisualController.zoomShipScaleCurve", @"{ ""keys"": [ { ""time"": 0, ""value"": 1 }, { ""time"": 1, ""value"": 1 } ] }" },
            { "FleetVisualController.zoomShipDistanceCurve", @"{ ""keys"": [ { ""time"": 0, ""value"": 1 }, { ""time"": 1, ""value"": 1 } ] }" },
            // SettingsSlider: the power steps of the battle alert slider (Value indexes them)
            { "UI.NScreens.SettingsSlider._stepValues", "[0, 1000, 10000, 100000]" },
            // ReportsScreenView: each tab's id is its ReportsListMode (OnTabChanged casts it)
            { "UI.NScreens.ReportsScreenView._tabs[0]._id", "0" },
            { "UI.NScreens.ReportsScreenView._tabs[1]._id", "1" },
            { "UI.NScreens.ReportsScreenView._tabs[2]._id", "2" },
            // the bookmark views' category toggles: each view's four are one radio group (BookmarkSlotsView.ChangeState takes the first one on)
            { "UI.NScreens.NSubScreensBookmarks.BookmarkSlotsView._toggleEnemy.group", "41" },
            { "UI.NScreens.NSubScreensBookmarks.BookmarkSlotsView._toggleFriend.group", "41" },
            { "UI.NScreens.NSubScreensBookmarks.BookmarkSlotsView._toggleFarm.group", "41" },
            { "UI.NScreens.NSubScreensBookmarks.BookmarkSlotsView._toggleOther.group", "41" },
            { "UI.NScreens.NSubScreensBookmarks.BookmarkAddView._toggleEnemy.group", "42" },
            { "UI.NScreens.NSubScreensBookmarks.BookmarkAddView._toggleFriend.group", "42" },
            { "UI.NScreens.NSubScreensBookmarks.BookmarkAddView._toggleFarm.group", "42" },
            { "UI.NScreens.NSubScreensBookmarks.BookmarkAddView._toggleOther.group", "42" },
            { "UI.NScreens.NSubScreensBookmarks.BookmarkEditView._toggleEnemy.group", "43" },
            { "UI.NScreens.NSubScreensBookmarks.BookmarkEditView._toggleFriend.group", "43" },
            { "UI.NScreens.NSubScreensBookmarks.BookmarkEditView._toggleFarm.group", "43" },
            { "UI.NScreens.NSubScreensBookmarks.BookmarkEditView._toggleOther.group", "43" },
            // SendFleetProbeWidget.SetColorScheme: one colour scheme for each ColorSchemeIndex (default and the three pirate kinds)
            { "UI.NWidgets.SendFleetProbeWidget._colorSchemes", "[" + string.Join(",", Enumerable.Repeat(@"{ ""OutlineColor"": { ""r"": 1, ""g"": 1, ""b"": 1, ""a"": 1 }, ""LightColor"": { ""r"": 1, ""g"": 1, ""b"": 1, ""a"": 1 }, ""RadarColor"": { ""r"": 1, ""g"": 1, ""b"": 1, ""a"": 1 } }", 4)) + "]" },
            // LanguageSelectionButton: the language list's toggles are one group (one language chosen)
            { "UI.NScreens.LanguageSelectionButton._toggle.group", "4" },
            // LeagueScreenView: its two tabs are one toggle group (one on at a time)
            { "UI.NScreens.LeagueScreen.LeagueScreenView._playersToggle.group", "7" },
            { "UI.NScreens.LeagueScreen.LeagueScreenView._corporationsToggle.group", "7" },
            // LeagueTopEntitiesRenderObject.GetViewportPosition: a label pivot for each podium slot
            { "UI.NScreens.LeagueScreen.LeagueTopEntitiesRenderObject._pivots", @"[ { ""x"": 0, ""y"": 0, ""z"": 0 }, { ""x"": 0, ""y"": 0, ""z"": 0 }, { ""x"": 0, ""y"": 0, ""z"": 0 } ]" },
            // NFixedWrapContent.UpdateItem: the speed-up items run down a vertical scroll view (Movement.Vertical)
            { "UI.NScreens.NSpeedupContextUseScreen.NSpeedupContextUseScreen._scrollView.movement", "1" },
            // its rows show and hide by the list's own count (OnRenderItem), not by the panel's edges
            { "UI.NScreens.NSpeedupContextUseScreen.NSpeedupContextUseScreen._listWrapper.cullContent", "false" },
            // the resources screen: its item list as the speed-up screen's, its tabs in the group that it switches (TabGroupName)
            { "UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreen._scrollView.movement", "1" },
            { "UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreen._listWrapper.cullContent", "false" },
            { "UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreen.TabMetal._groupId", @"""ContextRssTabGroup""" },
            { "UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreen.TabPoly._groupId", @"""ContextRssTabGroup""" },
            { "UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreen.TabAm._groupId", @"""ContextRssTabGroup""" },
            // WarpComplexScreenView: its two tab toggles are one group
            { "UI.NScreens.NWarpComplexScreen.Views.WarpComplexScreenView._toggleWarpBeacons.group", "1" },
            { "UI.NScreens.NWarpComplexScreen.Views.WarpComplexScreenView._toggleRepairShop.group", "1" },
            // ShipyardItemsView: the combat, civil and defence tab toggles are one group (OnActiveTabChanged takes the one that is on)
            { "UI.NScreens.ShipyardScreen.Widgets.ShipyardItemsView._combatToggle.group", "13" },
            { "UI.NScreens.ShipyardScreen.Widgets.ShipyardItemsView._civilToggle.group", "13" },
            { "UI.NScreens.ShipyardScreen.Widgets.ShipyardItemsView._defenceToggle.group", "13" },
            // NCorporationFlagSelectionScreen.FillList: the emblem atlas's grid (2 x 2 cells, four emblems; each list's four rows)
            { "UI.NScreens.NCorporationFlagSelectionScreen.NCorporationFlagSelectionScreen.FirstColumnEmblemsNumber", "2" },
            { "UI.NScreens.NCorporationFlagSelectionScreen.NCorporationFlagSelectionScreen.MaxItemsInAtlas", "4" },
            // NMccScreen.SwitchState: the screen's three states (VSM_States); the details panel shows only in FlightDetails
            { "ViewStateControllerMccScreen._list", @"{ ""ViewStateManagers"": [ { ""ManagerName"": ""VSM_MccScreen_Manager"", ""States"": [ " + string.Join(", ", new[] { "Flights", "Fleet", "FlightDetails" }.Select(state =>
                "{ \"StateName\": \"" + state + "\", \"Properties\": [ { \"P\": \"flightDetails\", \"C\": \"UnityEngine.GameObject\", \"PCN\": \"m_IsActive\", \"O\": { \"x\": " + (state == "FlightDetails" ? 1 : 0) + " } } ] }")) + " ] } ] }" },
        };

        /// <summary>What the scene files put on the objects around a component (keyed by its type), that the code takes by
        /// type: run once the component is wired, with the prefab being built (null for a scene).</summary>
        static readonly Dictionary<string, Action<Component, GameObject>> Scenes = new Dictionary<string, Action<Component, GameObject>>
        {
            // BookmarkSubScreenViewStateController.SwitchMode: its modes are the bookmark screen's three views, in BookmarkMode order
            { "UI.NScreens.NSubScreensBookmarks.BookmarkSubScreenViewStateController", (c, prefab) => c.GetType().GetField("_screenModes", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(c, new[] { "bookmarkAddView", "bookmarkSlotsView", "bookmarkEditView" }.Select(n => c.transform.parent.Find(n).gameObject).ToList()) },
            // QUATELORSystem.ContextMenu: the UI camera's child "QUATELORContextMenu" with its ContextMenuStandaloneWidget
            { "UICamera", (c, prefab) => { var menu = Resources.Load<GameObject>("QUATELORContextMenu"); menu.transform.SetParent(c.transform);
                Put(menu, menu, "UIPanel", "UI.NStandalones.ContextMenuStandaloneWidget"); } },
            // FleetLineController.Init: a child per line group, each a FleetLineGroup of its type with its mesh and renderer
            { "Game.GlobalMode.Visual.Fleets.FleetLineController", (c, prefab) =>
                { foreach (Game.GlobalMode.Visual.Fleets.FleetLineGroupType type in Enum.GetValues(typeof(Game.GlobalMode.Visual.Fleets.FleetLineGroupType)))
                    Put(Child(c, type.ToString(), prefab), prefab, "UnityEngine.MeshFilter", "UnityEngine.MeshRenderer", "Game.GlobalMode.Visual.Fleets.FleetLineGroup")
                        .GetComponent<Game.GlobalMode.Visual.Fleets.FleetLineGroup>().FleetLineGroupType = type; } },
            // GlobalMapObjects.PlaceSolar / PlacePlanet / PlaceBattle: the pooled prefab's GetComponent<SolarGlobe / PlanetGlobe / SpaceBattleControl>()
            { "Game.GlobalMode.Objects.GlobalMapObjects", (c, prefab) => { Put(Pool(c, "SunsPool"), prefab, "Game.GlobalMode.Objects.Entities.SolarGlobe");
                Put(Pool(c, "PlanetsPool"), prefab, "Game.GlobalMode.Objects.Entities.PlanetGlobe"); Put(Pool(c, "BattlesPool"), prefab, "Game.GlobalMode.Visual.Battle.SpaceBattleControl");
                // InputReceiver.TryOpen: a tap's raycast hits the planet's collider, whose HabitableMapEntityCollider names the planet
                var planet = Put(Pool(c, "PlanetsPool"), prefab, "UnityEngine.BoxCollider", "Game.GlobalMode.Objects.Entities.HabitableMapEntityCollider");
                planet.GetComponent<Game.GlobalMode.Objects.Entities.HabitableMapEntityCollider>().HabitableMapEntity = planet.GetComponent<Game.GlobalMode.Objects.Entities.PlanetGlobe>();
                planet.transform.localPosition = new Vector3(0, -100000, 0); } }, // the pool's template lies out of the map's view: only placed planets take taps
            // HabitableEntitiesController: PlaceNPC(...).GetComponent<NPCEntity>(), with its collider as the planets have it (a tap names the station)
            { "Game.GlobalMode.Objects.Pools.NPCPool", (c, prefab) => { foreach (var f in new[] { "_antimatterStationPool", "_metalStationPool", "_polymersStationPool" })
                { var npc = Put(Pool(c, f), prefab, "Game.GlobalMode.Objects.Entities.NPCEntity", "UnityEngine.BoxCollider", "Game.GlobalMode.Objects.Entities.HabitableMapEntityCollider");
                  npc.GetComponent<Game.GlobalMode.Objects.Entities.HabitableMapEntityCollider>().HabitableMapEntity = npc.GetComponent<Game.GlobalMode.Objects.Entities.NPCEntity>();
                  npc.transform.localPosition = new Vector3(0, -100000, 0); } } },
            // SunVisuals.SetStarColor: two star parts, each a VertexColorer with its mesh and renderer
            { "Game.GlobalMode.Visual.EntityVisuals.SunVisuals", (c, prefab) => ((Game.GlobalMode.Visual.EntityVisuals.SunVisuals)c).starPartsColor = new[] { 0, 1 }
                .Select(i => Put(Child(c, "starPart" + i, prefab), prefab, "UnityEngine.MeshFilter", "UnityEngine.MeshRenderer", "Game.Common.Visual.VertexColorer")
                    .GetComponent<Game.Common.Visual.VertexColorer>()).ToArray() },
            // PlanetDestructionEffectVisuals.Init: each part's GetComponent<MeshRenderer>()
            { "Game.GlobalMode.Visual.EntityVisuals.PlanetDestructionEffectVisuals", (c, prefab) => { foreach (var f in c.GetType().GetFields().Where(f => f.FieldType == typeof(Transform)))
                Put(((Transform)f.GetValue(c)).gameObject, prefab, "UnityEngine.MeshRenderer"); } },
            // a send fleet screen's unit row: its button's click selects the unit (OnButtonClick)
            { "UI.NScreens.NFleetSendScreen.NSendFleetScreenShipItem", (c, prefab) =>
                Put(c.gameObject, prefab, "UIButton").GetComponent<UIButton>().onClick.Add(new EventDelegate((MonoBehaviour)c, "OnButtonClick")) },
            // PlanetsUIPool: the pooled label's GetComponent<MapObjectUI>(), and its AnimatedAlpha (LabelsStatesController.HideLabel)
            { "Game.GlobalMode.Objects.Pools.PlanetsUIPool", (c, prefab) => Put(Pool(c, "_uiPool"), prefab, "UI.NScreens.NGlobalMapScreen.Entities.MapObjectUI", "AnimatedAlpha") },
            // UIPopupSystem.Init: one wrapper per subsystem prefab (Instantiate copies it); the info banners (CreateBlueInfoPopup...):
            // a switched-off prefab under the system, which survives the scene switches with it, holding its own objects
            { "QUATELOR.Popups.UIPopupSystem", (c, prefab) => {
                var banners = new GameObject("InfoBanners");
                banners.SetActive(false);
                banners.transform.SetParent(c.transform);
                Put(banners, null, "UIWidget", "QUATELOR.Popups.UIPopupSubSystemBasicNotifications");
                var sub = banners.GetComponent<QUATELOR.Popups.UIPopupSubSystemBasicNotifications>();
                foreach (var f in Serialized(sub.GetType()))
                    if (f.GetValue(sub) is Component part && part != null) { part.transform.SetParent(banners.transform); part.gameObject.SetActive(true); }
                // the league change popup (CreateLeagueChangePopup): the LeagueChangePopupSubSystem prefab with its LeagueChangePopup
                var league = BuildPrefab("Popups/LeagueChangePopup", Find("UI.NScreens.LeagueChangePopupSubSystem")).GetComponent<QUATELOR.Popups.UIPopupSubSystem>();
                // the battle result popup (PopupNotificationType.Battle): its subsystem prefab with its BattleResultNotificationPopup
                var battle = BuildPrefab("Popups/BattleResultPopup", Find("QUATELOR.Popups.UIPopupSubSystemBattleResultNotifications")).GetComponent<QUATELOR.Popups.UIPopupSubSystem>();
                c.GetType().GetField("_subsystemPrefabs", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, new QUATELOR.Popups.UIPopupSubSystem[] { sub, league, battle });
            } },
            // BattleResultNotificationPopup.StartRewardAnimation / SkipAnimations: _rewardItemsForAnimation holds the popup's own reward rows
            { "UI.NPopups.BattleResultNotificationPopup", (c, prefab) => c.GetType().GetField("_rewardItemsForAnimation", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c,
                new[] { "_metalReward", "_amReward", "_polyReward", "_creditsReward" }.Select(n => (UI.NPopups.BattleResultNotificationPopupRewardItem)c.GetType()
                    .GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c)).ToArray()) },
            // the messenger's lists (NWrapContentBridge over the tab's NWrapContentContext): the group chats' rows, the friends'
            // rows (GetComponent<UIButton>() takes the row's click; the first row finds friends) and the friend search's rows
            { "UI.NScreens.NMessengerScreen.NMessengerScreenChannelsTab", (c, prefab) => ListRows(c, prefab, 3, "UIWidget", "UI.NScreens.NMessengerScreen.NMessengerChannelListItem") },
            { "UI.NScreens.NMessengerScreen.NMessengerScreenContactsTab", (c, prefab) => ListRows(c, prefab, 3, "UIWidget", "UIButton", "UI.NScreens.NMessengerScreen.NMessengerContactListItem") },
            { "UI.NScreens.NMessengerScreen.MessengerFriends.NMessengerFriendsSearchView", (c, prefab) => ListRows(c, prefab, 3, "UIWidget", "UI.NScreens.NMessengerScreen.MessengerFriends.NMessengerFriendsSearchListItem") },
            // LeagueSystemScreenViewStateController switches the league system view's own two lists (one object each in the scene)
            { "UI.NScreens.LeaguesSystemScreen.LeagueSystemView", (c, prefab) => { var vc = c.GetType().GetField("_viewController", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
                foreach (var name in new[] { "_userLeaguesList", "_corporationLeaguesList" })
                {
                    var own = vc.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                    Object.Destroy(((Component)own.GetValue(vc)).gameObject);
                    own.SetValue(vc, c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c));
                } } },
            // NCorporationRegionList.Setup (NWrapContentBridge over its NWrapContentContext): the region rows, each a NCorporationRegionSelectionItem
            { "UI.NSubScreens.NCorporationRegionSelectionSubScreen.NCorporationRegionList", (c, prefab) => ListRows(c, prefab, 4, "UIWidget", "UI.NSubScreens.NCorporationRegionSelectionSubScreen.NCorporationRegionSelectionItem") },
            // NCorporationFlagSelectionScreen: its two emblem lists and its colour list (see FlagLists)
            { "UI.NScreens.NCorporationFlagSelectionScreen.NCorporationFlagSelectionScreen", FlagLists },
        };

        /// <summary>A list of NWrapContentContext: its wrap content lies in its scroll view's panel (NWrapContent.CacheScrollView)
        /// and holds the rows, first among its children, each carrying the row's components.</summary>
        static void ListRows(Component c, GameObject prefab, int count, params string[] row)
        {
            var context = c.GetComponentInChildren<QUATELOR.Widgets.WrapContent.NWrapContentContext>(true);
            Put(context.ScrollView.gameObject, prefab, "UIPanel");
            context.WrapContent.transform.SetParent(context.ScrollView.transform);
            for (var n = 0; n < count; n++)
            {
                var item = Child(context.WrapContent, n.ToString(), prefab);
                item.transform.SetSiblingIndex(n);
                Put(item, prefab, row);
            }
        }

        /// <summary>The flag screen's lists (NWrapContentBridge over each NWrapContentContext): four rows each in the scroll view's
        /// panel; a tap on a row centres it (UICenterOnClick, the list's NCenterOnChild) and the list's picker
        /// (NWrapContentIosControllerEmulationWidget) reports the centred row. The colour list is the right panel's list, whose
        /// rows fade in and out (NWrapContentShowHideAnimationWidget), and the panel's buttons are its three colour items.</summary>
        static void FlagLists(Component c, GameObject prefab)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            object Get(object o, string f) => o.GetType().GetField(f, all).GetValue(o);
            void Set(object o, string f, object v) => o.GetType().GetField(f, all).SetValue(o, v);
            const string ns = "UI.NScreens.NCorporationFlagSelectionScreen.";
            foreach (var (field, picker, row) in new[] { ("FirstBannerContext", "_firstBannerControllerEmulationWidget", "NCorporationFlagSelectionBannerItem"),
                         ("SecondBannerContext", "_secondBannerControllerEmulationWidget", "NCorporationFlagSelectionBannerItem"),
                         ("ColorSelectionContext", "_colorSelectionControllerEmulationWidget", "NCorporationFlagSelectionPreColorItem") })
            {
                var context = (QUATELOR.Widgets.WrapContent.NWrapContentContext)Get(c, field);
                // a scroll view clips its rows: the view is one row wide, the row in its centre the picked one
                var clip = Put(context.ScrollView.gameObject, prefab, "UIPanel").GetComponent<UIPanel>();
                clip.clipping = UIDrawCall.Clipping.SoftClip;
                clip.baseClipRegion = new Vector4(0, 0, 100, 100);
                context.WrapContent.transform.SetParent(context.ScrollView.transform);
                for (var n = 0; n < 4; n++)
                {
                    var item = Child(context.WrapContent, n.ToString(), prefab);
                    item.transform.SetSiblingIndex(n);
                    Put(item, prefab, "UIWidget", ns + row, "UICenterOnClick", "QUATELOR.Common.NAnimation.AnimationWidgets.WidgetAlphaAnimationWidget");
                }
                Put(context.WrapContent.gameObject, prefab, "UI.NWidgets.NCenterOnChild", "UI.NWidgets.NWrapContentIosControllerEmulationWidget");
                // the picker watches the list's own rows in the scroll view's panel
                var watch = context.WrapContent.GetComponent<UI.NWidgets.NWrapContentIosControllerEmulationWidget>();
                foreach (var f in new[] { "_panel", "_content" }) { Object.DestroyImmediate(((Component)Get(watch, f)).gameObject, true); Set(watch, f, null); }
                Set(c, picker, watch);
            }
            var colours = ((QUATELOR.Widgets.WrapContent.NWrapContentContext)Get(c, "ColorSelectionContext")).WrapContent;
            var panel = Get(c, "RightPanel");
            Set(panel, "RightWrapContent", colours);
            Set(panel, "_showHideItemsAnimationWidget", Put(colours.gameObject, prefab, "QUATELOR.Widgets.WrapContent.NWrapContentShowHideAnimationWidget")
                .GetComponent<QUATELOR.Widgets.WrapContent.NWrapContentShowHideAnimationWidget>());
            Set(panel, "ButtonsList", ((UI.NScreens.NCorporationFlagSelectionScreen.NCorporationFlagSelectionColorItem[])Get(panel, "_colorItems")).ToList());
            var selection = Get(panel, "SelectionStateItem");
            // the colour selection state belongs to the right panel itself (the panel's Start sets it so too)
            Object.DestroyImmediate(((Component)Get(selection, "RightPanelItem")).gameObject, true);
            Set(selection, "RightPanelItem", panel);
            Set(selection, "CenterOnChild", colours.GetComponent<UI.NWidgets.NCenterOnChild>());
            Set(selection, "_wrapContentIosControllerEmulationWidget", colours.GetComponent<UI.NWidgets.NWrapContentIosControllerEmulationWidget>());
        }

        static GameObject Pool(Component c, string field) =>
            ((Game.GlobalMode.Objects.Pools.ObjectsPool)c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c)).Prefab;

        /// <summary>A child object of the component's object, in the prefab being built when there is one.</summary>
        static GameObject Child(Component c, string name, GameObject prefab)
        {
            if (prefab == null) { var child = new GameObject(name); child.transform.SetParent(c.transform); return child; }
            var go = Resources.Load<GameObject>(PathOf(c.transform, prefab) + "/" + name);
            go.transform.SetParent(c.transform);
            return go;
        }

        static string PathOf(Transform t, GameObject prefab)
        {
            var path = "";
            for (; t != null && t != prefab.transform; t = t.parent) path = "/" + t.name + path;
            return prefab.name + path;
        }

        /// <summary>The components on the object, each wired; in a prefab, their blank objects are the object's children.</summary>
        static GameObject Put(GameObject go, GameObject prefab, params string[] types)
        {
            var (home, homePath) = (s_Home, s_HomePath);
            if (prefab != null) (s_Home, s_HomePath) = (go.transform, PathOf(go.transform, prefab));
            try
            {
                foreach (var t in types.Select(Find))
                    if (go.GetComponent(t) == null) { var c = go.AddComponent(t); if (IsClient(t)) Wire(c, prefab, null, 0); }
            }
            finally { (s_Home, s_HomePath) = (home, homePath); }
            return go;
        }

        /// <summary>Object arrays that the scene files fill, keyed "Type.field": how many blank objects they hold.</summary>
        static readonly Dictionary<string, int> Counts = new Dictionary<string, int>
        {
            // NMergeServerPopUpScreenView.OnInitialized: _userInfo[0] solo, _userInfo[1] in a corporation
            { "UI.NScreens.NMergeServerPopUpScreen.NMergeServerPopUpScreenView._userInfo", 2 },
            // MapObjectPopupContextMenuMenu: the map popup's five action buttons (_buttons[0..4]; 4 the rally of OnEntityNeutralRally)
            { "MapObjectPopupContextMenuMenu._mapObjectButtons", 5 },
            // NCorporationSalaryShortView.SwitchChestState: one chest per SalaryState (Awaiting, Available, Open)
            { "UI.NScreens.NCorporationMainScreen.SubViews.NCorporationSalaryShortView.Chest", 3 },
            // SettingsSubScreenViewStateController.SwitchMode: one section object for each SettingsMode
            { "UI.NScreens.SettingsSubScreenViewStateController._screenModes", 8 },
            // NTechnologiesScreenWrapCellItem.GetConnector: a tree slot's connector pivots, one per connector kind it draws
            { "UI.NScreens.NTechnologiesScreen.Items.NTechnologiesScreenWrapCellItem._connectorPivots", 1 },
            // NotificationsWidget: one switch for each push type it offers
            { "UI.NScreens.NotificationsWidget._switchItems", 2 },
            // EventSummaryView: one league button (and its background) for each league from Bronze to Diamond
            { "UI.NScreens.EventsScreen.EventSummaryView._leagueButtons", 5 },
            { "UI.NScreens.EventsScreen.EventSummaryView._leagueButtonBgs", 5 },
            { "Assets.Scripts.QUATELOR.Common.ViewComponents.ScrollViewMultipleShowHideViewComponent._animationWidgets", 1 },
            // WidgetRomanNumbers.Setup: four digit sprites (the events screen's milestone levels)
            { "UI.NWidgets.V2.WidgetRomanNumbers._numberSprites", 4 },
            // LeagueMarkTexture.Setup: one emblem prefab for each league level, indexed by the level (0 unused)
            { "UI.NScreens.LeagueScreen.LeagueMarkTexture._renderObjectPrefabs", 6 },
            // LeagueRenderObjectsPool.SetupMark / SetupChest: one prefab for each league level (indexed by the level less one)
            { "UI.NScreens.LeagueRenderObjectsPool._markPrefabs", 5 },
            { "UI.NScreens.LeagueRenderObjectsPool._chestPrefabs", 5 },
            // LeagueTopEntitiesWidget.Setup, UpdateAnchors: one info widget and one podium slot (object, number, indicator) for each of the top three
            { "UI.NScreens.LeagueScreen.Widgets.LeagueTopEntitiesWidget._entityInfoWidgets", 3 },
            { "UI.NScreens.LeagueScreen.LeagueTopEntitiesRenderObject._topObjects", 3 },
            { "UI.NScreens.LeagueScreen.LeagueTopEntitiesRenderObject._topNumbers", 3 },
            { "UI.NScreens.LeagueScreen.LeagueTopEntitiesRenderObject._topIndicators", 3 },
            // LeagueChestTexture.Setup: one chest prefab for each league level, indexed by the level (0 unused)
            { "UI.NScreens.LeagueScreen.LeagueChestTexture._chestPrefabs", 6 },
            // MultipleTargetsAlphaAnimationWidget.Awake: a widget with no targets reports an init error when animated (the
            // base screen's content hide, on every screen opened over it)
            { "QUATELOR.Common.NAnimation.AnimationWidgets.MultipleTargetsAlphaAnimationWidget._targetWidgets", 1 },
            // NSubsequentsSubScreen.ActivateContents: UpdateAnchors on both DescriptionBasedWidgets
            { "UI.NSubScreens.NSubsequentsSubScreen.NSubsequentsSubScreen.DescriptionBasedWidgets", 2 },
            // RateUsSubScreenViewStateController.SwitchMode: one section for each RateUsMode (offer, questions, store, next time)
            { "UI.NScreens.RateUsSubScreenViewStateController._screenModes", 4 },
            // RateUsSubScreenQuestionState: two questions (the graphics and the gameplay reward), a light for each of five stars
            { "UI.NScreens.RateUsSubScreenQuestionState._questionWidgets", 2 },
            { "UI.NScreens.RateUsSubScreenQuestionState._lightSprites", 5 },
            // RateUsSubScreenView: the two rewards' notices (widgets[0], widgets[1]) and its close button
            { "UI.NScreens.RateUsSubScreenView.widgets", 2 },
            { "UI.NScreens.RateUsSubScreenView._buttonsClose", 1 },
            // MergeServerPopUpScreenViewStateController.SwitchMode: one section for each MergeUserMode (single, corporate)
            { "MergeServerPopUpScreenViewStateController._screenModes", 2 },
            // ReportsScreenView: one tab for each ReportsListMode (players, pirates, notifications), its id the mode
            { "UI.NScreens.ReportsScreenView._tabs", 3 },
            // ReportPowerWidget: a power ring splits the total in two (damaged and lost; recovered), one sprite and highlight each
            { "UI.NScreens.RadialDiagramWidget._segmentSprites", 2 },
            { "UI.NScreens.RadialDiagramWidget._highlightSprites", 2 },
            // NCorporationFlagSelectionRightPanelItem: the three colour items (first emblem, second emblem, background) and their states
            { "UI.NScreens.NCorporationFlagSelectionScreen.NCorporationFlagSelectionRightPanelItem._colorItems", 3 },
            { "UI.NScreens.NCorporationFlagSelectionScreen.NCorporationFlagSelectionRightPanelItem._colorItemsViewStateControllers", 3 },
        };

        /// <summary>Child objects that the scene files give a field's object, keyed "Type.field": how many, and the components
        /// each carries.</summary>
        static readonly Dictionary<string, (int Count, string[] Components)> Children = new Dictionary<string, (int, string[])>
        {
            // FlightsView.OnRenderItem: the flight rows (NWrapContent wraps its children), each GetComponent<FlightItemV2>()
            { "UI.NScreens.NMccScreen.Views.FlightsView._wrapContent", (3, new[] { "UIWidget", "UI.NScreens.NMccScreen.Widgets.FlightItemV2" }) },
            // NMessengerMainMenu.Awake / Recenter / RepositionContent / OnVerticalCentered: one content child per tab
            // (channels, friends, corporation), each a UIWidget with its vertical NScrollView
            { "UI.NScreens.NMessengerScreen.NMessengerMainMenu._contentParent", (3, new[] { "UIWidget", "QUATELOR.Widgets.NScrollView" }) },
            // the corporation lists' rows: each row's GetComponent<CorporationItemView>() (a widget, for NWrapContent's anchors)
            { "UI.NScreens.NCorporationSelectionScreen.RecommendedCorporationState.WrapContent", (3, new[] { "UIWidget", "UI.NScreens.NCorporationSelectionScreen.CorporationItemView" }) },
            { "UI.NScreens.NCorporationSelectionScreen.CorporationsTopState.WrapContent", (3, new[] { "UIWidget", "UI.NScreens.NCorporationSelectionScreen.CorporationItemView" }) },
            { "UI.NScreens.NCorporationSelectionScreen.SearchCorporationState.WrapContent", (3, new[] { "UIWidget", "UI.NScreens.NCorporationSelectionScreen.CorporationItemView" }) },
            // NSpeedupContextUseScreen.OnRenderItem: the item list's rows (NFixedWrapContent wraps its children), each a
            // NContextUseListItem
            { "UI.NScreens.NSpeedupContextUseScreen.NSpeedupContextUseScreen._listWrapper", (4, new[] { "UIWidget", "QUATELOR.Common.NContextUseListItem" }) },
            // NResourcesContextUseScreen.OnRenderItem: its item rows, as the speed-up screen's
            { "UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreen._listWrapper", (4, new[] { "UIWidget", "QUATELOR.Common.NContextUseListItem" }) },
            // NTechnologiesScreen: the tree's columns (NWrapContent wraps its children), each a NTechnologiesScreenWrapCell
            { "UI.NScreens.NTechnologiesScreen.NTechnologiesScreen._wrapContent", (3, new[] { "UIWidget", "UI.NScreens.NTechnologiesScreen.Items.NTechnologiesScreenWrapCell" }) },
            // ContextMenuStandaloneWidget.ListItems: the options grid's rows, one per option (the corporation members menu has seven)
            { "UI.NStandalones.ContextMenuStandaloneWidget._optionsGrid", (7, new[] { "UIWidget", "UI.NStandalones.ContextMenuStandaloneWidgetListItem" }) },
            // ChatListController.OnInitializeItem: the chat's message rows (NVarWrapContent wraps its children), each a ChatListItem
            { "UI.NScreens.NMessengerScreen.MessengerChat.ChatListController._wrapper", (6, new[] { "UIWidget", "UI.NScreens.NMessengerScreen.MessengerChat.ChatListItem" }) },
        };

        /// <summary>Click handlers that the prefab sets in a button's On Click list, keyed "Type.field" (the button field) or
        /// "Type/child" -> the method of the field's owner that the button calls, or "Component:Method" of a component that
        /// the button's object (a field) or the owner's object (a child) carries.</summary>
        static readonly Dictionary<string, string> Clicks = new Dictionary<string, string>
        {
            // ShipyardProductionStateView.OnBuildClick: the train button builds the chosen count
            { "UI.NScreens.ShipyardScreen.States.ShipyardProductionStateView.TrainButton", "OnBuildClick" },
            // "Component:Method": the handler is a component of the button's own object (HomeButton: base <-> galaxy map)
            { "UI.NStandalones.Header.HeaderStandaloneWidgetView.HomeButton", "UI.NWidgets.NMisc.HomeButton:OnHomeButtonPress" },
            // "Type/child": a button of the prefab that no field names, a child of the component's object
            // ShipyardProgressStateView.OnCancelClick: the running batch's cancel button
            { "UI.NScreens.ShipyardScreen.States.ShipyardProgressStateView/CancelButton", "OnCancelClick" },
            // ChatStandaloneWidget: a tap on the chat preview opens the messenger on its chat, the friends counter the friends
            { "UI.NStandalones.ChatStandaloneWidget/ChatButton", "ShowCurrentChatScreen" },
            { "UI.NStandalones.ChatStandaloneWidget/FriendsButton", "ShowFriendsScreen" },
            // ChatIncomingMessage: a tap on a message's nickname opens its context menu (PM, copy), the moderate button moderation
            { "UI.NScreens.NMessengerScreen.MessengerChat.ChatIncomingMessage/NickButton", "OnNickButtonClick" },
            { "UI.NScreens.NMessengerScreen.MessengerChat.ChatIncomingMessage/ModerateButton", "OnModerateClick" },
            // BaseScreen.ShowCheats: the debug button of the base screen
            { "UI.NScreens.NLocalMapScreen.BaseScreen/CheatsButton", "ShowCheats" },
            // ShowUIScreen.ShowLeagueScreen: the base screen's league button
            { "UI.NScreens.NLocalMapScreen.BaseScreen/LeagueButton", "UI.Helpers.ShowUIScreen:ShowLeagueScreen" },
            // CheatsScreen: the tab buttons
            { "UI.NScreens.NCheatsScreen.CheatsScreen/PlanetTabButton", "ButtonUserPlanet1Handler" },
            { "UI.NScreens.NCheatsScreen.CheatsScreen/GlobalTabButton", "ButtonUserGlobalHandler" },
            { "UI.NScreens.NCheatsScreen.CheatsScreen/DebugTabButton", "ButtonDebugHandler" },
            { "UI.NScreens.NCheatsScreen.CheatsScreen/StatesTabButton", "ButtonPreparedStatesHandler" },
            // LeagueGetRewardSubScreenView.GetReward: the chest screen's collect button (its _buttonGetReward object) opens the chest
            { "UI.NScreens.LeagueGetRewardSubScreen.LeagueGetRewardSubScreenView/buttonGetReward", "GetReward" },
            // ReportsListItem.OnClick: a tap on a report's row opens it
            { "UI.NScreens.ReportsListItem/button", "OnClick" },
            // LeagueScreenView: the players' and corporations' tabs (toggles of one group, see Values) and the league system button
            { "UI.NScreens.LeagueScreen.LeagueScreenView._playersToggle", "ShowPlayersTab" },
            { "UI.NScreens.LeagueScreen.LeagueScreenView._corporationsToggle", "ShowCorporationsTab" },
            { "UI.NScreens.LeagueScreen.LeagueScreenView/LeagueSystemButton", "ShowLeagueSystem" },
            // LeagueSystemItem: a league's card opens its standings, its chest the reward popup
            { "UI.NScreens.LeaguesSystemScreen.LeagueSystemItem/DetailsButton", "ShowLeagueDetails" },
            { "UI.NScreens.LeaguesSystemScreen.LeagueSystemItem/ChestButton", "ShowRewardSubscreen" },
            // LeagueSystemInfoWidget.ShowTooltip: the info button's popup
            { "UI.NScreens.LeagueSystemScreen.LeagueSystemInfoWidget/InfoButton", "ShowTooltip" },
            { "UI.NScreens.NCheatsScreen.CheatsScreen/Planet2TabButton", "ButtonUserPlanet2Handler" },
            // WarpComplexScreenView: the two tabs' toggles (On Value Change) switch the warp beacons and the repair workshop
            { "UI.NScreens.NWarpComplexScreen.Views.WarpComplexScreenView._toggleWarpBeacons", "OnWarpComplexTabToggled" },
            { "UI.NScreens.NWarpComplexScreen.Views.WarpComplexScreenView._toggleRepairShop", "OnRepairWorkshopTabToggled" },
            // ShipyardItemsView: the shipyard's category tabs, their buttons (On Click) and toggles (On Value Change)
            { "UI.NScreens.ShipyardScreen.Widgets.ShipyardItemsView._buttonCombat", "OnCombatClick" },
            { "UI.NScreens.ShipyardScreen.Widgets.ShipyardItemsView._buttonCivil", "OnCivilClick" },
            { "UI.NScreens.ShipyardScreen.Widgets.ShipyardItemsView._buttonDefense", "OnDefenseClick" },
            { "UI.NScreens.ShipyardScreen.Widgets.ShipyardItemsView._combatToggle", "OnActiveTabChanged" },
            { "UI.NScreens.ShipyardScreen.Widgets.ShipyardItemsView._civilToggle", "OnActiveTabChanged" },
            { "UI.NScreens.ShipyardScreen.Widgets.ShipyardItemsView._defenceToggle", "OnActiveTabChanged" },
        };

        /// <summary>Objects that the prefab saves switched off, keyed "Type.field" (the code turns them on when it enters them).</summary>
        static readonly HashSet<string> Inactive = new HashSet<string>
        {
            // ShipyardScreenView: each state view turns itself on in Enter and off in Exit
            "UI.NScreens.ShipyardScreen.ShipyardScreenView._productionState", "UI.NScreens.ShipyardScreen.ShipyardScreenView._progressState",
            "UI.NScreens.ShipyardScreen.ShipyardScreenView._lockedState", "UI.NScreens.ShipyardScreen.ShipyardScreenView._activateState",
            // CorporationMemberTooltip.Awake reads the member that CorporationTooltipViewContainer.Show gives it first
            "UI.NScreens.NCorporationMembersScreen.CorporationTooltipViewContainer.Tooltip",
            // CorporationMembersScreenElementsPool: the free member views wait out of sight under the pool's parent
            "UI.NScreens.NCorporationMembersScreen.CorporationMembersScreenElementsPool.ParentGameObject",
        };

        /// <summary>Item prefabs (Resources paths) that lists and grids instantiate -> the component that the code takes from
        /// the instance (GetComponent / GameObjectUtilities.Create&lt;T&gt;); built like the screens.</summary>
        static readonly Dictionary<string, string> ItemPrefabs = new Dictionary<string, string>
        {
            // SendFleetUnitsList: a row for each unit kind of the send fleet screen
            { "QUATELORScreens/FleetSendScreen/Prefab_SendFleetShipItem", "UI.NScreens.NFleetSendScreen.NSendFleetScreenShipItem" },
            // NBoostsDefaultView.CreateCategory
            { "QUATELORScreens/BoostCategoriesScreen/BoostListItemCategory", "UI.NScreens.NBoostCategoriesScreen.NBoostCategory" },
            // ShipyardItemsPanel.Set
            { "QUATELORScreens/ShipyardScreen/ShipyardUnitItem", "UI.NScreens.ShipyardScreen.Widgets.ShipyardUnitItem" },
            // ShipsListView.CreateSublist
            { "QUATELORScreens/MccScreen/WidgetShipsSublistItem", "UI.NScreens.NMccScreen.Items.ShipsSublistItem" },
            // ShipyardUnitView.CreateUnitCard, NFleetShipView: GetComponent<ShipRenderedCard>()
            { "CommonWidgets/WidgetShipRenderedCardShipyard", "UI.NWidgets.ShipRenderedCard.ShipRenderedCard" },
            { "CommonWidgets/WidgetShipRenderedCard", "UI.NWidgets.ShipRenderedCard.ShipRenderedCard" },
            // SimpleFlightView: GameObjectUtilities.Create<ShipItemNarrow>
            { "CommonWidgets/WidgetShipItemNarrow", "UI.NWidgets.ShipItemNarrow.ShipItemNarrow" },
            // FlightFleetWidget: GameObjectUtilities.Create<FleetUnitItem>
            { "CommonWidgets/Prefab_FleetUnitItem", "UI.NScreens.NMccScreen.Widgets.FleetUnitItem" },
            // FleetLineController.CreateFleetLine: GetAndCreate("CommonWidgets/FleetLines/FleetLine").GetComponent<FleetLine>() (a flight's line on the map)
            { "CommonWidgets/FleetLines/FleetLine", "Game.GlobalMode.Visual.Fleets.FleetLine" },
            // NBenefitsList: (NBenefitListItem)CreateItem(...), NRequirementsList: (NResourcesRequirementListItem)CreateItem(...)
            { "QUATELORScreens/BuildingScreen/Items/BenefitListItem", "UI.NScreens.NBuildingScreen.Items.NBenefitListItem" },
            { "QUATELORScreens/BuildingScreen/Items/ResourceRequirementListItem", "UI.NScreens.NBuildingScreen.Items.NResourcesRequirementListItem" },
            // NQuestListScreen.AddItem: GetComponent<NQuestListSwitchItem>(), GetComponent<UIRect>() (see Wiring)
            { "QUATELORScreens/Quests/QuestSectionItem_Prefab", "UI.NScreens.NQuestListScreen.Items.NQuestListSwitchItem" },
            // RecommendedQuestWidget.SpawnQuestVisuals: "QUATELORScreens/Quests/RecommendedQuest/Quest" + the quest's kind
            { "QUATELORScreens/Quests/RecommendedQuest/QuestBuild", "QUATELOR.Common.NRenderTextureMasterWidget" },
            { "QUATELORScreens/Quests/RecommendedQuest/QuestProduce", "QUATELOR.Common.NRenderTextureMasterWidget" },
            { "QUATELORScreens/Quests/RecommendedQuest/QuestResearch", "QUATELOR.Common.NRenderTextureMasterWidget" },
            // NBoostsDetailedView.ShowItems: each row's GetComponent<NBoostItem>()
            { "QUATELORScreens/BoostsScreen/BoostListItem", "UI.NScreens.NBoostsScreen.NBoostItem" },
            { "QUATELORScreens/BuildingScreen/Items/RequirementListItem", "UI.NScreens.NBuildingScreen.Items.NRequirementListItem" },
            // ValueChangeNotificationStandaloneWidget.InitValueChangeNotificationWidget: the header's resource change figures
            { "QUATELORStandaloneWidgets/ValueChangeNotificationWidget/ValueChangeNotificationWidget", "QUATELOR.Widgets.ValueChangeNotificationWidget" },
            // StandaloneWidgetHelper.CreateTooltipBuffContent: the buff tooltip's GetComponent<TooltipContainerBuffContentWidget>()
            { "QUATELORStandaloneWidgets/TooltipBuffContent", "UI.NStandalones.TooltipContainerContent.TooltipContainerBuffContentWidget" },
            // ShipRenderedCard: the unit's render prefab (PrefabName_rt), whose UIRenderTexture the card's effects drive
            { "LightFighter_rt", "QUATELOR.Common.UIRenderTexture" },
            // ShipRenderedCard: the unit's still render prefab
            { "LightFighter_static_rt", "QUATELOR.Common.UIRenderTexture" },
            // ShipRenderedCard: the unit's render prefab (PrefabName_rt), whose UIRenderTexture the card's effects drive
            { "Cruiser_rt", "QUATELOR.Common.UIRenderTexture" },
            // ShipRenderedCard: the unit's still render prefab
            { "Cruiser_static_rt", "QUATELOR.Common.UIRenderTexture" },
            // ShipRenderedCard: the unit's render prefab (PrefabName_rt), whose UIRenderTexture the card's effects drive
            { "Probe_rt", "QUATELOR.Common.UIRenderTexture" },
            // ShipRenderedCard: the unit's still render prefab
            { "Probe_static_rt", "QUATELOR.Common.UIRenderTexture" },
            // ShipRenderedCard: the unit's render prefab (PrefabName_rt), whose UIRenderTexture the card's effects drive
            { "LightTransport_rt", "QUATELOR.Common.UIRenderTexture" },
            // ShipRenderedCard: the unit's still render prefab
            { "LightTransport_static_rt", "QUATELOR.Common.UIRenderTexture" },
            // ShipRenderedCard: the unit's render prefab (PrefabName_rt), whose UIRenderTexture the card's effects drive
            { "RocketTower_rt", "QUATELOR.Common.UIRenderTexture" },
            // ShipRenderedCard: the unit's still render prefab
            { "RocketTower_static_rt", "QUATELOR.Common.UIRenderTexture" },
            // LocalModeTimelineViewsPool.Get: a process label of a base building's running timeline
            { "QUATELORScreens/Base/Prefab_BaseScreenProcessLabel", "UI.NScreens.NLocalMapScreen.LocalModeTimelineView" },
            // NTechnologiesScreenWrapCellItem.GetConnector: the line drawn through a tree slot (GetConnectorPath)
            { "QUATELORScreens/TechScreen/Connectors/ConnectorMidSoloMid", "UI.NScreens.NTechnologiesScreen.Items.NTechnologiesScreenConnector" },
            // the art that a building quest's render texture shows (QuestBuild_ + the building's id + RtContent): its camera
            // (NRenderTexture.Activate: Content.GetComponentInChildren<Camera>())
            { "QuestBuild_oremineRtContent", "UnityEngine.Camera" },
            { "QuestBuild_missioncontrolcenterRtContent", "UnityEngine.Camera" },
            // NSubsequentsSubScreen.AddSubsequent: a row of what an entity unlocks (its drag scrolls the sub screen's view)
            { "QUATELORScreens/SubScreens/SubsequentSubScreenItem", "UI.NSubScreens.NSubsequentsSubScreen.NSubsequentItem" },
            // NTextDataGridItem.AddCell: the building screen's levels table cells, each a widget holding its label
            { "QUATELORScreens/BuildingScreen/Items/BuildingLevelDataListCell", "UILabel" },
            { "QUATELORScreens/BuildingScreen/Items/BuildingLevelDataTitleCell", "UILabel" },
            { "QUATELORScreens/BuildingScreen/Items/BuildingLevelDataListSelectedCell", "UILabel" },
            { "QUATELORScreens/BuildingScreen/Items/BuildingLevelDataListUnavailableCell", "UILabel" },
            // NTextDataGrid.AddRow: the levels table's row (its widget anchors to the table's sides)
            { "QUATELORScreens/BuildingScreen/Items/BuildingLevelDataListRow", "QUATELOR.Widgets.Grids.NTextDataGridItem" },
            // ShipRenderedCard: the unit's render prefab (PrefabName_rt), whose UIRenderTexture the card's effects drive
            { "LaserTower_rt", "QUATELOR.Common.UIRenderTexture" },
            // ShipRenderedCard: the unit's still render prefab
            { "LaserTower_static_rt", "QUATELOR.Common.UIRenderTexture" },
        };

        /// <summary>Serialized strings that hold an address; the player hands in the one from the settings.</summary>
        static readonly Dictionary<string, Func<ApplicationSettings, string>> Addresses =
            new Dictionary<string, Func<ApplicationSettings, string>>
            {
                { "NetworkOnlineChecker.ResourceAddress", s => string.Format("{0}://{1}:{2}/",
                    s.ReleaseStatusServer.Scheme, s.ReleaseStatusServer.Host, s.ReleaseStatusServer.Port) },
            };

        /// <summary>Resources folder of the standalone widgets (QUATELORSystem.GetWidget: the folder + the widget class's name);
        /// the player builds one prefab for each widget class.</summary>
        const string StandaloneWidgetsPath = "QUATELORStandaloneWidgets/";

        static readonly Assembly[] Assemblies = { Load("UI"), Load("SA"), typeof(GameObject).Assembly };
        static ApplicationSettings s_Settings;

        public static int Main(string[] args)
        {
            Console.SetError(Console.Out);
            var seconds = double.PositiveInfinity;
            var i = Array.IndexOf(args, "--seconds");
            if (i >= 0 && i + 1 < args.Length) seconds = double.Parse(args[i + 1], CultureInfo.InvariantCulture);
            i = Array.IndexOf(args, "--input");
            var input = i >= 0 && i + 1 < args.Length ? Path.GetFullPath(args[i + 1]) : null;
            i = Array.IndexOf(args, "--data");
            var data = i >= 0 && i + 1 < args.Length ? Path.GetFullPath(args[i + 1]) : null;
            // --platform: the device the player is built for (Android, IPhonePlayer; the host's own by default)
            i = Array.IndexOf(args, "--platform");
            if (i >= 0 && i + 1 < args.Length) Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);

            var root = FindRoot();
            EngineLoop.DataRoot = data ?? Path.Combine(root, ".player-data");
            Resources.Root = Path.Combine(root, "UI", "Resources");
            EngineLoop.SceneNames = new[] { "StartScene", "PreloaderScene", "LoginScene", "GameScene", "ClearScene" };
            EngineLoop.BuildScene = BuildScene;
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Say("unhandled exception: " + e.ExceptionObject);
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (s, e) => Say("unobserved task exception: " + e.Exception);
            Say("data " + EngineLoop.DataRoot + ", resources " + Resources.Root);

            s_Settings = ApplicationSettings.Deserialize();
            foreach (var level in LevelRoots) BuildLevel(level.Key, level.Value);
            BuildBase();
            foreach (var widget in Assemblies[0].GetTypes().Where(t => !t.IsAbstract && typeof(UI.NStandalones.BaseStandaloneWidget).IsAssignableFrom(t)))
                BuildPrefab(StandaloneWidgetsPath + widget.Name, widget);
            foreach (var item in ItemPrefabs) { var t = Find(item.Value); if (t == null) Say(item.Key + ": " + item.Value + " is not in the build"); else BuildPrefab(item.Key, t); }
            // PopupController.CreateMapObjectPopup: the map popup panel's first child carries the popup
            var panel = Resources.Load<GameObject>("QUATELORScreens/GlobalMap/EntityPopup/MapObjectPopupPanel");
            Put(Child(panel.transform, "Popup", panel), panel, "UI.NScreens.NGlobalMapScreen.Widgets.MapObjectPopupContextMenu");
            // the map's camera is the main camera while the map is shown (InputReceiver.TryOpen raycasts from Camera.main)
            foreach (var camera in Resources.Load<GameObject>("InternalLevels/GlobalMap").GetComponentsInChildren<Camera>(true)) camera.gameObject.tag = "MainCamera";
            // the map's touch controller drags and pinches the map camera in its container (GlobalMapCameraViewport.Init takes the same two)
            var map = Resources.Load<GameObject>("InternalLevels/GlobalMap");
            var touch = map.GetComponentInChildren<Game.GlobalMode.Viewport.GlobalMapCameraTouchController>(true);
            touch._cam = map.GetComponentInChildren<Game.GlobalMode.GlobalMapModeModel>(true).MapCamera;
            touch._cameraContTransform = touch._cam.transform.parent;
            foreach (var screen in SettingsLoader.Load<List<QUATELOR.Screens.QUATELORSettings.ScreenSource>>("EmbeddedSettings/QUATELOR/ScreenSettings"))
                BuildScreen(screen.Name);
            foreach (var dialog in SettingsLoader.Load<List<QUATELOR.Deprecated.Dialogs.QUATELORDialogSource>>("EmbeddedSettings/QUATELOR/DialogSettings"))
                BuildDialog(dialog.Path);
            SceneManager.LoadScene("StartScene");
            Commands.Start(input);

            var clock = Stopwatch.StartNew();
            var last = 0.0;
            while (!EngineLoop.QuitRequested && clock.Elapsed.TotalSeconds < seconds)
            {
                var now = clock.Elapsed.TotalSeconds;
                Commands.RunDue(now);
                if (now - last < EngineLoop.FrameTime) { Thread.Sleep(1); continue; }
                EngineLoop.Step((float)(now - last));
                last = now;
            }
            Say(EngineLoop.QuitRequested ? "Application.Quit after " + clock.Elapsed.TotalSeconds.ToString("0.0") + " s"
                                         : "stopped after " + seconds + " s");
            PlayerPrefs.Save();
            Console.Out.Flush();
            Environment.Exit(Application.ExitCode);
            return Application.ExitCode;
        }

        /// <summary>EngineLoop.BuildScene: the named scene's root object with its manager.</summary>
        static void BuildScene(string scene)
        {
            Say("loading scene " + scene);
            if (!SceneRoots.TryGetValue(scene, out var typeName)) return;
            var type = Find(typeName);
            if (type == null) { Say(scene + ": " + typeName + " is not in the build; the scene stays empty"); return; }

            if (SceneObjects.TryGetValue(scene, out var extra))
                foreach (var name in extra) { var t = Find(name); if (t == null) Say(scene + ": " + name + " is not in the build"); else Wire(new GameObject(name).AddComponent(t), null, null, 0); }

            var go = new GameObject(type.Name);
            go.SetActive(false);
            var made = new List<GameObject>();
            Carry(go, typeName, null, made, 0); // the scene's own components first: they wake before the manager that reads them
            Wire(go.AddComponent(type), null, made, 0);
            foreach (var m in made) m.SetActive(true);
            go.SetActive(true); // Awake and OnEnable now, as the scene's objects are woken on load
            // StartSceneManager.Awake lets uLogger pass exceptions only (its settings switch); the player's console
            // takes every level from Debug up.
            if (scene == "StartScene") uLogger.SetSettings(new uLogCommonSettings((int)uLogLevel.Debug));
        }

        /// <summary>An internal level's prefab (a Resources asset) gets its game mode, wired the same way, before
        /// MainInternalLevelsLoader loads and instantiates it.</summary>
        static void BuildLevel(string path, string typeName)
        {
            var type = Find(typeName);
            if (type == null) { Say(path + ": " + typeName + " is not in the build"); return; }
            var prefab = Resources.Load<GameObject>(path);
            prefab.SetActive(false); // saved inactive: GameMode.Activate turns the level on
            BuildPrefab(path, type); // with the level's own components, as BuildScene carries the scene's
        }

        /// <summary>A screen prefab (Resources QUATELORScreens/Name, as ScreenAssetsCache loads it) carries the screen
        /// class of the same name, wired the same way.</summary>
        static void BuildScreen(string name)
        {
            var type = Assemblies[0].GetTypes().FirstOrDefault(t => t.Name == name && !t.IsAbstract && typeof(QUATELOR.Screens.QUATELORScreen).IsAssignableFrom(t));
            if (type == null) { Say("QUATELORScreens/" + name + ": no screen class " + name + " in the build"); return; }
            var prefab = BuildPrefab(QUATELOR.Screens.ScreenAssetsCache.ScreensPath + name, type);
            // QUATELORSubScreen.ShowCoroutine: GetComponent<UIPanel>() (the subscreen slides in on its own panel)
            if (typeof(QUATELOR.Screens.QUATELORSubScreen).IsAssignableFrom(type)) prefab.AddComponent<UIPanel>();
        }

        /// <summary>A dialog prefab (the DialogSettings path, as QUATELORDialog creates it) carries the dialog class named
        /// by the path's last part, wired the same way.</summary>
        static void BuildDialog(string path)
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            var type = Assemblies[0].GetTypes().FirstOrDefault(t => t.Name == name && !t.IsAbstract && typeof(QUATELOR.Deprecated.Dialogs.IDialog).IsAssignableFrom(t));
            if (type == null) { Say(path + ": no dialog class " + name + " in the build"); return; }
            // QUATELORDialog.InitAnchors: GetComponent<UIRect>() (the dialog stretches over its parent)
            BuildPrefab(path, type).AddComponent<UIWidget>();
        }

        /// <summary>A prefab (a Resources asset) that carries the given client component, with the components that
        /// the Wiring table lists for it, wired the same way.</summary>
        static GameObject BuildPrefab(string path, Type type)
        {
            var prefab = Resources.Load<GameObject>(path);
            for (var t = type; IsClient(t); t = t.BaseType) Carry(prefab, t.FullName, prefab, null, 0);
            var root = prefab.AddComponent(type);
            Wire(root, prefab, null, 0);
            if (Scenes.TryGetValue(type.FullName, out var scene)) scene(root, prefab);
            return prefab;
        }

        static void Carry(GameObject go, string key, GameObject prefab, List<GameObject> made, int depth)
        {
            if (!Wiring.TryGetValue(key, out var w)) return;
            foreach (var name in w.Components)
            {
                var t = Find(name);
                if (t == null) Say(key + ": " + name + " is not in the build");
                else if (go.GetComponent(t) == null)
                {
                    Wire(go.AddComponent(t), prefab, made, depth);
                    // with what an object of that component always carries (its type's entries)
                    for (var bt = t; IsClient(bt); bt = bt.BaseType) if (bt.FullName != key) Carry(go, bt.FullName, prefab, made, depth);
                }
                // one that the key's component required (RequireComponent) is on the object already, still blank
                else if (Find(key)?.GetCustomAttributes(typeof(RequireComponent), true).Length > 0) Wire(go.GetComponent(t), prefab, made, depth);
            }
        }

        static bool IsClient(Type t) => t.Assembly == Assemblies[0] || t.Assembly == Assemblies[1];

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        yield return f;
        }

        /// <summary>As the scene deserializes a client component: each object field of the scene's manager (depth 0)
        /// and of the client components on its objects (depths 1 to 6, e.g. a screen panel's button's counter's label) gets a blank object of its declared type (a
        /// GameObject, or a new GameObject carrying that component): inactive scene objects, woken by the caller, or
        /// for a prefab, children of the prefab. Null strings, arrays, lists and serializable classes come empty.</summary>
        static void Wire(Component c, GameObject prefab, List<GameObject> made, int depth)
        {
            if (!IsClient(c.GetType())) return;
            var owner = c.GetType().FullName;
            var (home, homePath) = (s_Home, s_HomePath);
            var template = prefab != null && Templates.Contains(owner);
            if (template) (s_Home, s_HomePath) = (c.transform, (s_HomePath ?? prefab.name) + "/" + c.gameObject.name + "#" + c.gameObject.GetInstanceID()); // two templates of one name: each its own
            try { WireFields(c, owner, prefab, made, template ? Math.Min(depth, 1) : depth); } // a template is wired as deep as a screen
            finally { (s_Home, s_HomePath) = (home, homePath); }
        }

        /// <summary>Where the blank objects of a template's fields go (under the template, so that its copies get their own).</summary>
        static Transform s_Home;
        static string s_HomePath;

        static void WireFields(Component c, string owner, GameObject prefab, List<GameObject> made, int depth)
        {
            var byField = new Dictionary<string, GameObject>();
            foreach (var click in Clicks.Where(k => prefab != null && k.Key.StartsWith(owner + "/")))
            {
                var path = click.Key.Substring(owner.Length + 1);
                for (var t = c.transform; t != null && t != (s_Home ?? prefab.transform); t = t.parent) path = t.name + "/" + path;
                var child = Resources.Load<GameObject>((s_HomePath ?? prefab.name) + "/" + path);
                child.transform.SetParent(c.transform);
                // "Method" of the component, or "Type:Method" of a component that the component's object carries
                var target = c;
                var method = click.Value;
                if (method.Contains(':'))
                {
                    var t = Find(method.Substring(0, method.IndexOf(':')));
                    target = c.GetComponent(t) ?? c.gameObject.AddComponent(t);
                    method = method.Substring(method.IndexOf(':') + 1);
                }
                (child.GetComponent<UIButton>() ?? child.AddComponent<UIButton>()).onClick.Add(new EventDelegate((MonoBehaviour)target, method));
            }
            foreach (var f in Serialized(c.GetType()))
            {
                var ft = f.FieldType;
                var element = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                if (element != null && typeof(Object).IsAssignableFrom(element) && Counts.TryGetValue(owner + "." + f.Name, out var count))
                {
                    var items = Array.CreateInstance(element, count);
                    for (var n = 0; n < count; n++)
                    {
                        var item = prefab != null ? Resources.Load<GameObject>((s_HomePath ?? prefab.name) + "/" + f.Name.TrimStart('_') + n) : new GameObject(f.Name.TrimStart('_') + n);
                        if (prefab != null) item.transform.SetParent(s_Home ?? prefab.transform); else item.SetActive(false);
                        // an abstract element type takes the concrete component that the Wiring table names for the field
                        var concrete = Wiring.TryGetValue(owner + "." + f.Name, out var cw) && cw.Components.Length > 0 ? Find(cw.Components[0]) : element;
                        var v = element == typeof(GameObject) ? (Object)item : item.AddComponent(concrete);
                        if (v is Component ic) Wire(ic, prefab, made, depth + 1);
                        // what the item carries ("Type.field[n]": a section of the owner, wired at the owner's depth), and its
                        // own serialized values ("Type.field[n].member")
                        var itemKey = owner + "." + f.Name + "[" + n + "]";
                        if (element == typeof(GameObject)) Carry(item, owner + "." + f.Name, prefab, made, depth + 1); // what each prefab of the list carries
                        Carry(item, itemKey, prefab, made, depth);
                        for (var t = v.GetType(); IsClient(t); t = t.BaseType) Carry(item, t.FullName, prefab, made, depth + 1);
                        foreach (var entry in Values.Where(e => e.Key.StartsWith(itemKey + ".")))
                        {
                            var member = v.GetType().GetField(entry.Key.Substring(itemKey.Length + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                            member?.SetValue(v, JsonUtility.FromJson(entry.Value, member.FieldType));
                        }
                        made?.Add(item);
                        items.SetValue(v, n);
                    }
                    f.SetValue(c, ft.IsArray ? items : Activator.CreateInstance(ft, items));
                    continue;
                }
                if (ft == typeof(Material) && f.GetValue(c) == null) { f.SetValue(c, new Material((Shader)null)); continue; } // blank art
                if (!typeof(Object).IsAssignableFrom(ft))
                {
                    if (Values.TryGetValue(owner + "." + f.Name, out var json)) f.SetValue(c, Entries(JsonUtility.FromJson(json, ft), prefab, made, depth));
                    else if (f.GetValue(c) == null) f.SetValue(c, Empty(ft, 0));
                    continue;
                }
                var key = owner + "." + f.Name;
                Wiring.TryGetValue(key, out var w);
                // a field of an abstract component type takes the concrete component that the Wiring table gives its object
                var carried = ft.IsAbstract && w.Components != null && w.Components.Any(n => Find(n) is Type t && ft.IsAssignableFrom(t));
                if ((depth > 6 && !Deep.Contains(key)) || (ft != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(ft) && (!ft.IsAbstract || carried)))) continue;
                if (f.GetValue(c) is Object current && current != null) continue;
                if (w.Name == ".") { f.SetValue(c, ft == typeof(GameObject) ? (Object)c.gameObject : c.GetComponent(ft) ?? c.gameObject.AddComponent(ft)); continue; }

                var name = w.Name ?? f.Name.TrimStart('_');
                GameObject go;
                var path = name;
                if (prefab != null)
                {
                    // each field's object is a child of the object that holds the field, as in the prefab: two widgets'
                    // fields of the same name (each menu button's button, each resource panel's amount) are two objects
                    for (var t = c.transform; t != null && t != (s_Home ?? prefab.transform); t = t.parent) path = t.name + "/" + path;
                    go = Resources.Load<GameObject>((s_HomePath ?? prefab.name) + "/" + path);
                    if (!Assets.Contains(key)) go.transform.SetParent(c.transform); // an asset stays out of the scene
                    if (Inactive.Contains(key)) go.SetActive(false);
                }
                else
                {
                    go = new GameObject(name);
                    go.SetActive(false);
                }
                // the table may name a subclass of the field's type: the object then carries that one
                var subType = w.Components?.Select(Find).FirstOrDefault(t => t != null && ft.IsAssignableFrom(t));
                var sub = subType != null;
                if (sub) Carry(go, key, prefab, made, depth + 1);
                var value = ft == typeof(GameObject) ? (Object)go : go.GetComponent(subType ?? ft) ?? go.AddComponent(ft);
                if (value is Component vc && !sub) Wire(vc, prefab, made, depth + 1);
                if (!sub) Carry(go, key, prefab, made, depth + 1);
                if (prefab != null && Rows.TryGetValue(key, out var rows))
                    for (var n = 0; n < rows.Count; n++)
                    {
                        var row = Resources.Load<GameObject>((s_HomePath ?? prefab.name) + "/" + path + "/" + name + "Row" + n); // each list its own rows
                        row.transform.SetParent(go.transform);
                        Carry(row, rows.Component, prefab, made, depth + 1);
                        Wire(row.AddComponent(Find(rows.Component)), prefab, made, depth + 1);
                    }
                for (var t = value.GetType(); IsClient(t); t = t.BaseType) Carry(go, t.FullName, prefab, made, depth + 1); // what a component's object always carries
                foreach (var v in Values.Where(v => v.Key.StartsWith(key + "."))) // a value of the object's component set in the scene
                    if (value.GetType().GetField(v.Key.Substring(key.Length + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is FieldInfo vf) vf.SetValue(value, JsonUtility.FromJson(v.Value, vf.FieldType));
                if (value is Component scened && Scenes.TryGetValue(value.GetType().FullName, out var scene)) scene(scened, prefab);
                foreach (var a in Addresses.Where(a => a.Key.StartsWith(value.GetType().Name + ".")))
                    value.GetType().GetField(a.Key.Substring(a.Key.IndexOf('.') + 1))?.SetValue(value, a.Value(s_Settings));
                if ((value is UIButton || value is UIToggle) && Clicks.TryGetValue(key, out var method)) // a toggle's handler hears its change
                    ((value as UIButton)?.onClick ?? ((UIToggle)value).onChange).Add(method.Contains(':') ? new EventDelegate((MonoBehaviour)go.GetComponent(Find(method.Split(':')[0])), method.Split(':')[1])
                                                            : new EventDelegate((MonoBehaviour)c, method));
                f.SetValue(c, value);
                byField[f.Name] = go;
                if (Children.TryGetValue(key, out var kids))
                    for (var n = 0; n < kids.Count; n++)
                    {
                        var kid = prefab != null ? Resources.Load<GameObject>(PathOf(go.transform, prefab) + "/" + n) : new GameObject(name + n); // under its own object: two lists of one name (two states of a screen) hold their own rows
                        if (prefab == null) kid.SetActive(false);
                        kid.transform.SetParent(go.transform);
                        kid.transform.SetSiblingIndex(n); // the rows come first, before the blank objects of the list's own fields (a wrap content takes its children in order)
                        foreach (var k in kids.Components) Wire(kid.AddComponent(Find(k)), prefab, made, depth + 1);
                        made?.Add(kid);
                    }
                made?.Add(go); // after its own blanks: those are woken first
            }
            foreach (var field in byField)
                if (Wiring.TryGetValue(owner + "." + field.Key, out var w) && w.Parent != null)
                {
                    // the parent: another field's object, or the owner's own object ("."), or a child of it (".name")
                    if (byField.TryGetValue(w.Parent, out var parent)) field.Value.transform.SetParent(parent.transform);
                    else if (w.Parent == ".") field.Value.transform.SetParent(c.transform);
                    else if (w.Parent.StartsWith("."))
                    {
                        var child = c.transform.Find(w.Parent.Substring(1))?.gameObject;
                        if (child == null)
                        {
                            child = prefab != null ? Resources.Load<GameObject>(prefab.name + "/" + w.Parent.Substring(1)) : new GameObject(w.Parent.Substring(1));
                            child.transform.SetParent(c.transform);
                        }
                        field.Value.transform.SetParent(child.transform);
                    }
                }
            foreach (var list in Lists.Where(l => l.Key.StartsWith(owner + ".")))
                if (c.GetType().GetField(list.Key.Substring(owner.Length + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is FieldInfo lf
                    && lf.GetValue(c) is System.Collections.IList items && byField.TryGetValue(list.Value, out var rowsObject))
                    foreach (Transform row in rowsObject.transform)
                        if (row.GetComponent(lf.FieldType.GetGenericArguments()[0]) is Component rc) items.Add(rc);
        }

        /// <summary>A serialized value's entries (a list's items, or the value itself) get a blank object in each component
        /// field that the scene would fill, as Wire gives a component's own fields.</summary>
        static object Entries(object value, GameObject prefab, List<GameObject> made, int depth)
        {
            foreach (var entry in value is System.Collections.IList list ? list.Cast<object>() : new[] { value })
                foreach (var f in entry == null || !IsClient(entry.GetType()) ? new FieldInfo[0] : Serialized(entry.GetType()).ToArray())
                {
                    if (!typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract || f.GetValue(entry) is Object o && o != null) continue;
                    var go = prefab != null ? Resources.Load<GameObject>(prefab.name + "/" + f.Name) : new GameObject(f.Name);
                    if (prefab != null) go.transform.SetParent(prefab.transform); else go.SetActive(false);
                    var component = go.AddComponent(f.FieldType);
                    Wire(component, prefab, made, depth + 1);
                    f.SetValue(entry, component);
                    made?.Add(go);
                }
            return value;
        }

        /// <summary>The empty value that deserialization gives a non-object field left null.</summary>
        static object Empty(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (depth > 5 || !t.IsClass || t.IsAbstract || !t.IsDefined(typeof(SerializableAttribute), false) || t.GetConstructor(Type.EmptyTypes) == null || !IsClient(t)) return null;
            var o = Activator.CreateInstance(t);
            foreach (var f in Serialized(t))
                if (!f.FieldType.IsValueType && !typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(o) == null)
                    f.SetValue(o, Empty(f.FieldType, depth + 1));
            return o;
        }

        static Type Find(string fullName) => Assemblies.Select(a => a?.GetType(fullName)).FirstOrDefault(t => t != null);

        static Assembly Load(string name)
        {
            try { return Assembly.Load(name); }
            catch (Exception e) { Console.WriteLine("[Player] cannot load " + name + ": " + e.Message); return null; }
        }

        /// <summary>The repository's root: the folder above this program that holds UI/Resources.</summary>
        static string FindRoot()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "UI", "Resources"))) return d.FullName;
            throw new DirectoryNotFoundException("UI/Resources not found above " + Directory.GetCurrentDirectory());
        }

        static void Say(string line) => Console.WriteLine("[Player] " + line);
    }
}
