/*
 * Sends a command to the server through the request queue. The command is wrapped in an
 * ExecuteCommand message and serialized with MessagePack, then passed to the protocol delegate,
 * which is fetched on each call rather than at construction. The reply is deserialized into a
 * VoidResult for the caller.
 */
using System;
using Client.Base.CommandsProcessor;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Protocol;
using static SA.Shared.Protocol.ClientToGameProtocol;
using ProtocolExecuteCommand = SA.Shared.Protocol.Protocol.ExecuteCommand;

namespace Client.Base
{
    public class CommandExecuteFacade : ICommandExecuteFacade
    {
        private RequestsQueue _queue;
        private Func<ProtocolExecuteCommand> _executeCommand;

        public CommandExecuteFacade(RequestsQueue queue, Func<ProtocolExecuteCommand> method)
        {
            _queue = queue;
            _executeCommand = method;
        }

        public void Execute(ICommand cmd, Action<VoidResult> parentCallback)
        {
            _queue.AddDefaultRequest(callback => _executeCommand()(MessagePackUtil.MessagePackSerialize(new SA.Shared.Protocol.ClientToGameProtocol.ExecuteCommand { Command = cmd }), result =>
                {
                    // Tells the request queue this request is done before handing the result on.
                    callback();
                    parentCallback(MessagePackUtil.MessagePackDeserialize<VoidResult>(result));
                }), cmd.ToString());
        }
    }
}
