using System;

namespace Newtonsoft.Json.Shims
{
    /// <summary>
    /// Keeps the marked type or member from being stripped by Unity code trimming. AllMembers
    /// keeps every member of the marked type as well.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
    }
}
