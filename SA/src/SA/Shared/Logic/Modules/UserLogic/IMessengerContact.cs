/*
 * Messenger contact identified by a long ContactId.
 */
namespace SA.Shared.Logic.Modules.UserLogic {
    public interface IMessengerContact {
        long ContactId { get; }
    }
}
