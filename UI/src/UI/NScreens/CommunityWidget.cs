/*
 * Wires two community buttons in Start. Each one sends its statistics event and opens its page
 * URL. Only the Facebook path also enqueues MarkFaceBookGroupAsVisitedCmd, whose callback just
 * logs the result.
 */
using Core.Statistics;
using Core.Utilities.Extensions;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.SharedLogic.Commands;
using UnityEngine;

namespace UI.NScreens
{
    public class CommunityWidget : MonoBehaviour
    {
        [SerializeField] private UIButton _facebookButton;
        [SerializeField] private UIButton _vkButton;

        private const string FacebookPageUrl = "https://www.facebook.com/examplegamepage";
        private const string VkPageUrl = "https://vk.com/examplegamepage";

        private void OpenFacebook()
        {
            StatisticsHelper.SendFbGroup();
            
            Application.OpenURL(FacebookPageUrl);

            GameClient.Instance.Commander.EnqueueCommand(new MarkFaceBookGroupAsVisitedCmd(), default(CommandFailBehaviour), (VoidResult result) =>
            {
                Debug.Log($"sent MarkFaceBookGroupAsVisitedCmd()=>Result={result}");
            }, null);
        }

        private void OpenVk()
        {
            StatisticsHelper.SendVkGroup();
            Application.OpenURL(VkPageUrl);
        }

        private void Start()
        {
            _facebookButton.onClick.AddIfNotPresent(OpenFacebook);
            _vkButton.onClick.AddIfNotPresent(OpenVk);
        } 
    }
}
