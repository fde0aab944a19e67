/*
 * Adds a string TypeID field to the inherited item parameters.
 */
namespace SA.Shared.Logic.Parameters.GameParameters
{
    public class CustomItemParams : ItemParams
    {
        public string TypeID;
    }
}
