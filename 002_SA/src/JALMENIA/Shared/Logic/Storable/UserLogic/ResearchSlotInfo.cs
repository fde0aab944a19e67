#region

using MessagePack;
using JALMENIA.Shared.Logic.Modules.World.GalaxyLogic;
using JALMENIA.Shared.Logic.Parameters;
using JALMENIA.Shared.Logic.Storable.Planet;

#endregion

namespace JALMENIA.Shared.Logic.Storable.UserLogic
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
