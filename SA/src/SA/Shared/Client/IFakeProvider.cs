/*
 * Declares a switch with EnableStub and DisableStub; ICommandsProcessor accepts one of these per
 * enqueued command.
 */
namespace SA.Shared.Client
{
    public interface IFakeProvider
    {
        void EnableStub();
        void DisableStub();
    }
}
