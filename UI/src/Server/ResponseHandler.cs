/*
 * Chains response handlers. AddHandler appends to the innermost end, and Handle runs the innermost
 * handler first; each outer handler processes only after its inner one raises HandleDone.
 * _keepProcessing is ANDed along the chain, so a single false reported through ProcessDoneEvent
 * makes the final result false. Nothing resets it, so it stays false for later responses on the
 * same instance.
 */
using System;

namespace Server
{
    public abstract class ResponseHandler
    {
        public event Action<bool> HandleDone;
        protected ResponseHandler _innerHandler;
        protected SA.Server.HttpRequest _request;
        protected abstract void ProcessAction(SA.Server.HttpRequest requset);
        protected bool _keepProcessing = true;

        public void AddHandler(ResponseHandler handler)
        {
            if (_innerHandler == null)
            {
                _innerHandler = handler;
            }
            else
            {
                // Example: A.AddHandler(B) then A.AddHandler(C) builds the chain A→B→C, and
                // A.Handle runs C, then B, then A.
                _innerHandler.AddHandler(handler);
            }
        }

        protected ResponseHandler(){}

        protected void ProcessDoneEvent(bool keepGoing)
        {
            _keepProcessing &= keepGoing;
            if (HandleDone != null)
            {
                HandleDone.Invoke(_keepProcessing);
            }
            // Subscribers are cleared after each raise, so every Handle call needs a fresh
            // subscription.
            HandleDone = null;
        }

        public void Handle(SA.Server.HttpRequest request)
        {
            _request = request;
            if (_innerHandler != null)
            {
                _innerHandler.HandleDone += InnerHandlerOnHandleDone;
                _innerHandler.Handle(request);
            }
            else
            {
                ProcessAction(_request);
                _request = null;
            }
        }

        private void InnerHandlerOnHandleDone(bool keepProcessing)
        {
            _innerHandler.HandleDone -= InnerHandlerOnHandleDone;
            _keepProcessing &= keepProcessing;
            ProcessAction(_request);
            _request = null;
        }
    }
}
