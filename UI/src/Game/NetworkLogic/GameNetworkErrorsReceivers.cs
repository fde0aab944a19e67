using System;

namespace Game.NetworkLogic
{
    /// <summary>
    /// The one place where the network layers report their errors; the processor that the
    /// application registers at start decides what the game does with them. Without a processor
    /// (before Init or after Uninit) errors are only logged.
    /// </summary>
    public class GameNetworkErrorsReceivers
    {
        private static GameNetworkErrorsReceivers _instance;

        private GameNetworkErrorsProcessor _processor;

        public static GameNetworkErrorsReceivers Instance
        {
            get { return _instance ?? (_instance = new GameNetworkErrorsReceivers()); }
        }

        public void Init(GameNetworkErrorsProcessor processor)
        {
            _processor = processor;
        }

        public void Uninit()
        {
            _processor = null;
        }

        public void Receive(string source, Exception exception)
        {
            uLogger.Log("Network error in " + source + ": " + exception, uLogLevel.Error, "Network");
            if (_processor != null)
            {
                _processor.Process(source, exception);
            }
        }
    }
}
