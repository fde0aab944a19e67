namespace PelteLix.UnityCore.Utils.ExpressionParsing
{
    /// <summary>
    /// A named value handed to Expression.GetValue for a parameter of the formula.
    /// </summary>
    public struct ParameterInfo
    {
        public readonly string Name;
        public readonly double Value;

        public ParameterInfo(string name, double value)
        {
            Name = name;
            Value = value;
        }
    }
}
