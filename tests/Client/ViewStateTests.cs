using System.Collections.Generic;
using System.Reflection;
using Game.GlobalMode.Visual.Billboard;
using Nordanor.VSM;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using QUATELOR.Widgets.Buttons;
using UI.NWidgets;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    public class ViewStateTests
    {
        private static VSMState State(string name, float active)
        {
            var property = new VSMStateProperty { P = "details", C = "UnityEngine.GameObject", PCN = "m_IsActive", O = new Vector4(active, 0f) };
            return new VSMState { StateName = name, Properties = new List<VSMStateProperty> { property } };
        }

        /// <summary>A state's GameObject m_IsActive property hides or shows the child at once, even in a timed switch.</summary>
        [Fact]
        public void SwitchIntoStateSetsTheChildsActiveFlag()
        {
            var controller = new GameObject("controller").AddComponent<ViewStateController>();
            var child = new GameObject("details");
            child.transform.SetParent(controller.transform);
            var manager = new VSMManager { ManagerName = "Manager", States = new List<VSMState> { State("Hidden", 0f), State("Shown", 1f) } };
            typeof(ViewStateController).GetField("_list", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(controller, new VSMList { ViewStateManagers = new List<VSMManager> { manager } });

            controller.SwitchIntoState("Manager", "Hidden", 0.5f);
            Assert.False(child.activeSelf);

            controller.SwitchIntoState("Manager", "Shown", 0.5f);
            Assert.True(child.activeSelf);
        }

        private class PlainViewModel : ViewModelBase { }
        private class PlainComponent : ViewComponentBase { }
        private class SelfActivatingView : ViewBase<PlainViewModel>
        {
            protected override void OnInitialized() => Activate();
        }

        /// <summary>A view that activates itself in OnInitialized finds its components initialized and activates them.</summary>
        [Fact]
        public void AViewActivatedInOnInitializedActivatesItsComponents()
        {
            var gameObject = new GameObject("view");
            var component = gameObject.AddComponent<PlainComponent>();
            gameObject.AddComponent<SelfActivatingView>().Initialize();

            Assert.True(component.IsActive);
        }

        /// <summary>A Show chained from a hide's completion handler plays and reports its own completion.</summary>
        [Fact]
        public void AShowChainedFromAHidesCompletionCompletes()
        {
            var gameObject = new GameObject("widget");
            gameObject.AddComponent<WidgetAlphaAnimationWidget>();
            var widget = gameObject.AddComponent<AlphaShowHideAnimationWidget>();
            var shown = false;

            widget.Hide(() => widget.Show(() => shown = true));
            widget.FinishAnimation(true);
            widget.FinishAnimation(true);

            Assert.True(shown);
        }

        /// <summary>A show cut short by disabling the object reports its completion as Shown.</summary>
        [Fact]
        public void AShowCutShortByADisableCompletesAsShown()
        {
            var gameObject = new GameObject("widget");
            gameObject.AddComponent<WidgetAlphaAnimationWidget>();
            var widget = gameObject.AddComponent<AlphaShowHideAnimationWidget>();
            var states = new List<BaseShowHideAnimationWidget.CompleteState>();
            widget.OnComplete += states.Add;

            widget.Show();
            gameObject.SetActive(false);

            Assert.Equal(new[] { BaseShowHideAnimationWidget.CompleteState.Shown }, states);
        }

        /// <summary>A render texture activated again while active keeps rendering the content it was given.</summary>
        [Fact]
        public void ARenderTextureActivatedAgainKeepsItsContent()
        {
            new GameObject("root").AddComponent<UIRoot>();
            var texture = new GameObject("texture").AddComponent<UITexture>().gameObject.AddComponent<NRenderTexture>();
            var content = new GameObject("content");
            new GameObject("camera").AddComponent<Camera>().transform.SetParent(content.transform);
            texture.Initialize();
            texture.Activate(content);

            texture.Activate();
            EngineLoop.Step();

            Assert.True(content != null);
        }

        /// <summary>A value button checked against a value under the one it shows takes no exception colour.</summary>
        [Fact]
        public void AValueButtonCheckedBelowItsValueTakesNoExceptionColour()
        {
            var button = new GameObject("button").AddComponent<NValueButton>();
            button.ValueLabel = button.gameObject.AddComponent<UILabel>();
            button.Setup(100);

            button.CheckValueForException(50);

            Assert.NotEqual(NColoursHelper.Colour(ColourCode.TextTwcRed), button.ValueLabel.color);
        }

        /// <summary>A bool set on a persistent animator state survives a disable and is applied again on enable.</summary>
        [Fact]
        public void APersistentAnimatorBoolSurvivesADisable()
        {
            var gameObject = new GameObject("probe");
            var animator = gameObject.AddComponent<Animator>();
            var widget = gameObject.AddComponent<AnimatorPersistentStateWidget>();
            widget.SetBool("IsVisible", true);

            gameObject.SetActive(false);
            animator.SetBool("IsVisible", false);
            gameObject.SetActive(true);

            Assert.True(widget.GetBool("IsVisible"));
            Assert.True(animator.GetBool("IsVisible"));
        }

        private class CameraBillboard : Billboard
        {
            public Transform Camera { set => TargetCamera = value; }
        }

        /// <summary>A billboard left at its default (not RunOnStartOnly) keeps turning to the camera as it moves.</summary>
        [Fact]
        public void ABillboardFollowsAMovingCamera()
        {
            var camera = new GameObject("camera").transform;
            camera.position = new Vector3(0f, 0f, 10f);
            var billboard = new GameObject("billboard").AddComponent<CameraBillboard>();
            billboard.Camera = camera;
            EngineLoop.Step();
            var rotation = billboard.transform.rotation;

            camera.position = new Vector3(10f, 0f, 0f);
            EngineLoop.Step();

            Assert.NotEqual(rotation, billboard.transform.rotation);
        }

        /// <summary>A table-based sizer whose table has no active row yet runs its update without an error.</summary>
        [Fact]
        public void ATableSizerWithNoActiveRowRunsWithoutAnError()
        {
            var sizer = new GameObject("sizer").AddComponent<UIWidget>().gameObject.AddComponent<UIWidgetPercentSizer>();
            sizer.Container = new GameObject("container").AddComponent<UIWidget>();
            sizer.TableRef = new GameObject("table").AddComponent<UITable>();
            sizer.UseTable = sizer.SetWidth = true;

            typeof(UIWidgetPercentSizer).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sizer, null);
        }
    }
}
