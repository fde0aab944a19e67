/// <summary>
/// Enabled or Disabled button state, with one Managers value named ButtonState.
/// </summary>
public static class VSM_ContextMenuItem
{
    public enum ButtonState {Enabled,Disabled}
    public enum Managers {ButtonState}
}
