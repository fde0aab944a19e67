/// <summary>
/// Show or hide states, plus four left and right positions including hidden sides, for one widget.
/// </summary>
public static class VSM_ContextMenuStandaloneWidget
{
    public enum ShowHide    {Show,Hide}
    public enum LeftRight   {Left,Right,HiddenLeft,HiddenRight}
    public enum Managers    {ShowHide,LeftRight}
}
