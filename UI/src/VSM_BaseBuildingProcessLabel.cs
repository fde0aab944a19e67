/// <summary>
/// Holds state enums for three managers. Managers has one value per state enum with the identical
/// name, so its ToString gives that enum's name.
/// </summary>
public static class VSM_BaseBuildingProcessLabel
{
    public enum BaseBuildingProcessLabel_Colors {Default,Boost,Ready,Free}
    public enum BaseBuildingProcessLabel_Process {Idle,Process,Ready,Free}
    public enum BaseBuildingProcessLabel_Icon    {Production,Research,Upgrade,Twc,Idle}
    public enum Managers {BaseBuildingProcessLabel_Colors, BaseBuildingProcessLabel_Process, BaseBuildingProcessLabel_Icon}
}
