namespace QUATELOR.Widgets
{
    /// <summary>
    /// The text input of the UI screens; it behaves as a <see cref="NBasicInput"/>.
    /// </summary>
    public class NInput : NBasicInput
    {
    }
}
