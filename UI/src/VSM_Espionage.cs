/// <summary>
/// Four espionage states, Expired, Old, New and Spying, with one manager named after them.
/// </summary>
public static class VSM_Espionage
{
    public enum VSM_Espionage_State {Expired,Old,New,Spying}
    public enum Managers {VSM_Espionage_State}
}
