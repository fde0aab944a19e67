/*
 * Checks that ViewStateController applies a state's GameObject m_IsActive property to a child
 * named by path. It builds a two-state manager in code and puts it into the controller's private
 * _list by reflection. Hidden and Shown differ only in that flag, so each switch shows directly in
 * the child's activeSelf.
 */
using System.Collections.Generic;
using System.Reflection;
using Nordanor.VSM;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    public class ViewStateTests
    {
        private static VSMState State(string name, float active)
        {
            // P is "details", the name of the child under the controller, and the flag value goes
            // in the first component of O.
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
    }
}
