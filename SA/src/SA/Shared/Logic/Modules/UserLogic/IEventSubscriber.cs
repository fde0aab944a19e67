/*
 * Subscribe and Unsubscribe form a pair for attaching and detaching.
 */
namespace SA.Shared.Logic.Modules.UserLogic {
    public interface IEventSubscriber {
        void Subscribe();
        void Unsubscribe();
    }
}
