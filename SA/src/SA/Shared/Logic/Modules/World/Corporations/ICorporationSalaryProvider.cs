/*
 * Maps an integer tier to an integer salary for corporations.
 */
namespace SA.Shared.Logic.Modules.World.Corporations
{
    public interface ICorporationSalaryProvider
    {
        int GetSalary(int tier);
    }
}
