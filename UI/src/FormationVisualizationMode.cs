/// <summary>
/// Enum with three values, Full3D, SeparatedBillboards and SolidBillboard, naming formation
/// visualization modes.
/// </summary>
public enum FormationVisualizationMode
{
    Full3D,
    SeparatedBillboards,
    SolidBillboard
}
