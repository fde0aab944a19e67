/*
 * Extends the shared corporation notice handling on the client. After the base applies a
 * leader-change report, it copies the cached corporation with the new leader id. It then raises a
 * corporation-updated event carrying that copy and the current member info.
 */
using System;
using JetBrains.Annotations;
using SA.Shared.Client.Corporations;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Reports.Corporations;

namespace SA.Shared.Client.NoticeSystem
{
    public sealed class ClientCorporationNoticeHandler : CorporationNoticeHandler
    {
        [NotNull]
        private readonly ICorporationInfoProvider _corporationInfoProvider;

        public ClientCorporationNoticeHandler([NotNull] User user, [NotNull] ICorporationInfoProvider corporationInfoProvider) : base(user)
        {
            if (corporationInfoProvider == null)
            {
                throw new ArgumentNullException(nameof(corporationInfoProvider));
            }

            _corporationInfoProvider = corporationInfoProvider;
        }

        public override void Apply(CorporationLeaderChangedReport report)
        {
            base.Apply(report);

            // Сервер не посылает обновление инфы о корпорации при смене лидера, поэтому клиент обновляет её сам
            var currentCorporationInfo = _corporationInfoProvider.GetCurrentCorporation();
            // With no cached corporation, only the base handling runs and no update is raised.
            if (currentCorporationInfo != null)
            {
                // A copy is made rather than editing the cached object, so listeners receive a new
                // instance and ClientCorporationSystem replaces its cached one instead of changing
                // it.
                var updatedCorporationInfo =
                    new MemberCorporationInfo(currentCorporationInfo) {LeaderId = report.NewLeaderId};

                // генерируем событие на то, что корпа обновилась. Обновятся все корп-системы (включая нашу собственную)
                User.Context.CorporationWarningRaiser.OnCorporationUpdated(
                    updatedCorporationInfo,
                    _corporationInfoProvider.GetCurrentMemberInfo());
            }
        }
    }
}
