/*
 * Switches a technology connector between its on and off objects. After Setup, exactly one of the
 * two is active, chosen by isAvailable.
 */
using UnityEngine;

namespace UI.NScreens.NTechnologiesScreen.Items
{
    public class NTechnologiesScreenConnector : MonoBehaviour
    {
        [SerializeField]
        private GameObject _onConnector = null;
        [SerializeField]
        private GameObject _offConnector = null;

        public void Setup(bool isAvailable, bool justDone = false)
        {
            _onConnector.SetActive(isAvailable);
            _offConnector.SetActive(!isAvailable);
        }
    }
}
