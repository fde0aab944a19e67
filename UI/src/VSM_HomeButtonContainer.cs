/// <summary>
/// One home button manager whose states cover base and galaxy screens, subscreens and galaxy
/// loading.
/// </summary>
public static class VSM_HomeButtonContainer
{
    public enum Managers
    {
        HomeButtonManager
    }

    public enum HomeButtonManager
    {
        Base,
        BaseSubscreen,
        Galaxy,
        GalaxySubscreen,
        GalaxyLoading,
    }
}
