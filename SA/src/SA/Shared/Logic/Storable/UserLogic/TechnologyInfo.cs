#region

using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Id stands for unique technology name, Level stands for the current technology level
    /// </summary>
    [MessagePackObject]
    public sealed class TechnologyInfo
    {
        /// <summary>
        /// Parameterless public constructor so MessagePack can create the object and then fill Id
        /// and Level by key.
        /// </summary>
        public TechnologyInfo()
        {
        }

        /// <summary>
        /// The unique technology name
        /// </summary>
        [Key(0)]
        public string Id { get; set; }

        /// <summary>
        /// The current technology level
        /// </summary>
        [Key(1)]
        public int Level { get; set; }
    }
}
