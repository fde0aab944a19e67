namespace SA.ExtensionMethods
{
    /// <summary>
    /// Marks an owner of wrapped (recycled) list content; the wrapper helpers in
    /// NGUIExtensionMethods extend it.
    /// </summary>
    public interface IWrapOwner
    {
    }
}
