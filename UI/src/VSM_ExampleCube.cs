/// <summary>
/// Red, Green or Blue test state for an example cube, and its manager.
/// </summary>
public static class VSM_ExampleCube
{
    public enum VSM_ExampleCube_Test {Red, Green, Blue}
    public enum Managers {VSM_ExampleCube_Test}
}
