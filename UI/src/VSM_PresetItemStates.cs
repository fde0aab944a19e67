/// <summary>
/// One manager: a preset item is saved, a save slot, or a buy slot.
/// </summary>
public static class VSM_PresetItemStates
{
    public enum Managers
    {
        VSM_PresetItem_Manager
    }

    public enum VSM_PresetItem_Manager
    {
        Saved,
        SaveSlot,
        BuySlot
    }
}
