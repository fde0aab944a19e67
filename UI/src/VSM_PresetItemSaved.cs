/// <summary>
/// One manager marking a saved preset as not selected, selected, or lacking ships.
/// </summary>
public static class VSM_PresetItemSaved
{
    public enum Managers
    {
        VSM_PresetItemSaved_Manager
    }

    public enum VSM_PresetItemSaved_Manager
    {
        NotSelected,
        Selected,
        NotEnoughShips,
    }
}
