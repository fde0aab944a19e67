/*
 * Unity-side queue system that builds and owns both processors, each subscribing to its queue's
 * enqueue event in its constructor. Both processors share the coroutine runner, and each gets its
 * own timeout handler. Uninit shuts the processors down before the base blocks and clears the
 * queues, so the rejections from clearing arrive while both processors are already inactive.
 */
using Client.Base.CommandsProcessor.CommandsQueue;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Modules.UserLogic;
using UnityEngine;

namespace Client.Base.CommandsProcessor
{
    public sealed class UnityCommandsQueueSystem : CommandsQueueSystem
    {
        private readonly UnitySharedCommandsProcessor _sharedCommandsProcessor;
        private readonly UnityRemoteCommandsProcessor _remoteCommandsProcessor;

        public UnityCommandsQueueSystem(MonoBehaviour coroutinesRunner, 
            ICommandExecuteFacade excecuteCommandProvider, 
            System.Func<User> userProvider,
            CustomYieldInstruction remoteAwaiter) : base(userProvider)
        {
            _sharedCommandsProcessor = new UnitySharedCommandsProcessor(coroutinesRunner, this, new UnityCommandsErrorHandler(), userProvider );
            _remoteCommandsProcessor = 
                new UnityRemoteCommandsProcessor(coroutinesRunner, this, new UnityCommandsErrorHandler(), excecuteCommandProvider, remoteAwaiter);
        }

        public override void Uninit()
        {
            _sharedCommandsProcessor.Uninit();
            _remoteCommandsProcessor.Uninit();
            
            base.Uninit();
        }
    }
}
