/*
 * Keyboard-driven test harness for view states. When enabled, it gathers controllers if none were
 * assigned. Keys 1, 2 and 3 then switch every gathered controller of the example cube manager into
 * its Red, Green or Blue state.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Nordanor.VSM
{
    public class TestUpdate : MonoBehaviour
    {
        public List<ViewStateController> TestStateController;

        private void OnEnable()
        {
            // An inspector-filled list is kept. Otherwise, each enable collects the
            // ViewStateControllers currently in the scene, and FindObjectsOfType skips inactive
            // objects.
            if (TestStateController == null || TestStateController.Count == 0)
            {
                TestStateController = new List<ViewStateController>();
                TestStateController = FindObjectsOfType<ViewStateController>().ToList();
            }
        }

        private void Update()
        {
            // Because of the else-if chain, only one key is handled per frame, with 1 taking
            // priority over 2 and 2 over 3.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                // Manager and state are passed as enum names through ToString, so they must match
                // the names stored in the controllers' data, such as "Red".
                foreach (ViewStateController test in TestStateController)
                    test.SwitchIntoState(VSM_ExampleCube.Managers.VSM_ExampleCube_Test.ToString(), VSM_ExampleCube.VSM_ExampleCube_Test.Red.ToString(), 10f, Ease.OutExpo, false);
            }

            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                foreach (ViewStateController test in TestStateController)
                    test.SwitchIntoState(VSM_ExampleCube.Managers.VSM_ExampleCube_Test.ToString(), VSM_ExampleCube.VSM_ExampleCube_Test.Green.ToString(), 10f, Ease.OutExpo, false);
            }

            else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                foreach (ViewStateController test in TestStateController)
                    test.SwitchIntoState(VSM_ExampleCube.Managers.VSM_ExampleCube_Test.ToString(), VSM_ExampleCube.VSM_ExampleCube_Test.Blue.ToString(), 10f, Ease.OutExpo, false);
            }
        }
    }
}
