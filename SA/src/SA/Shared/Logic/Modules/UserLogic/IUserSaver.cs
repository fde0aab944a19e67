/*
 * Registers a user id for saving.
 */
namespace SA.Shared.Logic.Modules.UserLogic {
    public interface IUserSaver {
        void RegisterSave(int userId);
    }
}
