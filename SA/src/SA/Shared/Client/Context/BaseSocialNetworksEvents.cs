/*
 * Raises FaceBookGroupVisited, with no arguments, when OnFaceBookGroupVisited is called; one
 * object is both event source and raiser.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;

namespace SA.Shared.Client.Context
{
    public class BaseSocialNetworksEvents : ISocialNetworksEvents, ISocialNetworksEventRiser
    {
        public event Action FaceBookGroupVisited;
        
        public void OnFaceBookGroupVisited()
        {
            FaceBookGroupVisited?.Invoke();
        }
    }
}
