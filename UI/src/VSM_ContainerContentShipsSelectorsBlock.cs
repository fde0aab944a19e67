/// <summary>
/// Four ship selector states, global, single, busy or empty, plus one Managers value naming them.
/// </summary>
public static class VSM_ContainerContentShipsSelectorsBlock
{
    public enum VSM_ContainerContentShipsSelectorsManager {StateGlobalSelector, StateSingleSelector, StateBusy, StateEmpty}
    public enum Managers {VSM_ContainerContentShipsSelectorsManager}
}
