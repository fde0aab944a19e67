/*
 * Reports a single power value as a long.
 */
namespace SA.Shared.Logic.Modules.UserLogic {
    public interface IPowerProvider {
        long GetPower();
    }
}
