#region

using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Planet;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Слот исследования открывает доступ и/или улучшения определённых технологий.
    /// </summary>
    [MessagePackObject]
    public sealed class ResearchSlotInfo : ActionEntitySlotInfo<ResearchInfo>
    {
        #region Конструкторы

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        public ResearchSlotInfo()
        {
        }

        #endregion
    }
}
