/*
 * Keeps a client-side copy of the player's corporation info and own member info so callers can
 * read them without a store lookup, and keeps that copy current by handling corporation events.
 * The constructor seeds both copies from CorporationData and stores the cache timeout. Init then
 * subscribes to the warnings and event-processor events and builds the store that Actions and
 * Management share. The event handlers change the cached objects in place, while the
 * corporation-updated handler replaces them. Uninit removes every subscription Init added, so it
 * must run only after Init, which sets the fields it reads.
 */
using System;
using SA.Common.SharedProviders;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Protocol;

namespace SA.Shared.Client.Corporations
{
    public sealed class ClientCorporationSystem : ICorporationInfoProvider, IClientCorporationSystem
    {
        public CorporationActions Actions { get; private set; }
        public CorporationManagement Management { get; private set; }
        public ICorporationWarnings CorporationWarnings { get; private set; }
        public ICorporationManagementWarnings CorporationManagementWarnings { get; private set; }

        /// <summary>
        /// This field and the event processor below are kept from Init so that Uninit detaches from
        /// the same instances it subscribed to.
        /// </summary>
        private ICorporationWarnings _corporationWarnings;
        private CorporationEventProcessor _corporationEventProcessor;

        /// <summary>
        ///     Тут храним инфу о корпорации для того, чтоб каждый раз не ходить в
        ///     стор, так как он должен запрашивать инфу с сервера, а инфа о корпе
        ///     клиенту нужна очень часто
        /// </summary>
        private MemberCorporationInfo _currentCorporationInfo;

        /// <summary>
        ///     Храним инфу о свооей позиции в корпорации (сохраняем по той же причине, по которой сохраняем инфу о
        ///     корпорации)
        /// </summary>
        private CorporationMemberInfo _currentMemberInfo;

        /// <summary>
        ///     Таймаут кэша инфы о корпорации и инфы о мемберах
        /// </summary>
        private readonly TimeSpan _cacheTimeout;

        public ClientCorporationSystem(CorporationData corporationData, int cacheTimeS)
        {
            // With null data both caches start as null, and both getters return null until a
            // corporation-updated event arrives.
            if (corporationData != null)
            {
                _currentCorporationInfo = corporationData.CorporationInfo;
                _currentMemberInfo = corporationData.FullMemberInfo;
            }
            // The timeout is used only when Init creates the store; the two cached fields in this
            // class are never checked against it.
            _cacheTimeout = TimeSpan.FromSeconds(cacheTimeS);
        }

        public MemberCorporationInfo GetCurrentCorporation()
        {
            return _currentCorporationInfo;
        }

        public CorporationMemberInfo GetCurrentMemberInfo()
        {
            return _currentMemberInfo;
        }

        /// <summary>
        /// The callback runs synchronously with the cached value, which may be null.
        /// </summary>
        public void GetCurrentCorporation(Action<MemberCorporationInfo> callback)
        {
            callback(_currentCorporationInfo);
        }

        public void SetCurrentMemberInfo(CorporationMemberInfo info)
        {
            _currentMemberInfo = info;
        }

        public void Init(CorporationCommander corporationCommander, User user, ICommandsProcessor commandsProcessor)
        {
            _corporationWarnings = user.Context.CorporationWarnings;
            _corporationEventProcessor = user.CorporationEventProcessor;

            _corporationWarnings.CorporationUpdatedEvent += CorporationUpdatedHandler;

            _corporationEventProcessor.SalaryTakeProcessedEvent += MemberSalaryTakenHandler;
            _corporationEventProcessor.EfficiencyIncomeProcessedEvent += MemberEfficiencyEarnedHandler;
            _corporationEventProcessor.CorporationAssetsUpdateProcessedEvent += CorporationAssetsUpdatedEvent;
            _corporationEventProcessor.CorporationNewsProcessedEvent += CorporationNewsAddedHandler;
            _corporationEventProcessor.NewsMarkedAsSeenProcessedEvent += NewsMarkedAsSeenProcessedHandler;

            // Создаем store для хранения, который хранит инфы о игроках и кэширует
            var store = new ClientCorporationStore(corporationCommander, _cacheTimeout);

            // One store instance goes to both Actions and Management, so they share its cached
            // data and its invalidation.
            Actions = new CorporationActions(corporationCommander, user, store, commandsProcessor);
            Management = new CorporationManagement(corporationCommander, user, store);

            // These expose the same warnings instance whose update event was subscribed to above.
            CorporationWarnings = user.Context.CorporationWarnings;
            CorporationManagementWarnings = user.Context.CorporationManagementWarnings;
        }

        private void NewsMarkedAsSeenProcessedHandler(int newsId)
        {
            if (_currentMemberInfo != null)
            {
                // Math.Max keeps the marker from moving backward: marking news 12 when 15 is
                // already seen leaves 15.
                _currentMemberInfo.LastSeenNewsId = Math.Max(newsId, _currentMemberInfo.LastSeenNewsId);
            }
        }

        private void CorporationNewsAddedHandler(CorporationNewsEntryInfo corporationNewsEntryInfo)
        {
            // Without a cached corporation nothing is updated, and the member's last-seen marker
            // is left alone as well.
            if (_currentCorporationInfo == null)
                return;

            // The new entry is written into the cached object itself, so every holder of that
            // reference sees it.
            _currentCorporationInfo.News.Actual = corporationNewsEntryInfo;

            // Если мы этот юзер создал сообщение сами, то у нас автоматически прочитается это сообщение. Нам не нужно бегать по серверу и
            // спрашивать: это я его прочитал или нет
            if (_currentMemberInfo != null && _currentMemberInfo.UserId == corporationNewsEntryInfo.AuthorUserId)
            {
                _currentMemberInfo.LastSeenNewsId = Math.Max(corporationNewsEntryInfo.Id, _currentMemberInfo.LastSeenNewsId);
            }
        }

        private void CorporationAssetsUpdatedEvent(int currentSalary, int nextSalary, CorporationAssetsInfo corporationAssetsInfo)
        {
            if (_currentCorporationInfo != null)
            {
                _currentCorporationInfo.Assets = corporationAssetsInfo;
            }

            if (_currentMemberInfo != null)
            {
                // Example: a currentSalary of 0 gives CanRequestSalary false and AvailableSalary
                // 0, while 250 gives true and 250.
                _currentMemberInfo.CanRequestSalary = currentSalary > 0;

                _currentMemberInfo.AvailableSalary = currentSalary;
            }
        }

        private void MemberEfficiencyEarnedHandler(long actualEfficiency, int salaryIncome, int assetsIncome)
        {
            if (_currentMemberInfo != null)
            {
                // The event value is added to the stored efficiency, not assigned, so it is
                // treated as an increment.
                _currentMemberInfo.Efficiency += actualEfficiency;
            }
            if (_currentCorporationInfo != null)
            {
                // Это участники клана обогащаются за счет активности
                _currentCorporationInfo.Assets.SalaryDelta += salaryIncome;

                // А это на сколько "богатеет" клан за счет активности участников
                _currentCorporationInfo.Assets.AssetsIncome += assetsIncome;
            }
        }

        private void MemberSalaryTakenHandler(Int32 premium, DateTime dateTime)
        {
            if (_currentMemberInfo == null)
            {
                return;
            }

            // Обнуляем выдаваемую зарплату и запрет на получение
            _currentMemberInfo.AvailableSalary = 0;

            // Clearing both values keeps the assets handler's rule that CanRequestSalary is true
            // only while the salary is positive.
            _currentMemberInfo.CanRequestSalary = false;
        }

        public void Uninit()
        {
            // Each line here matches a subscription in Init. A handler added there must also be
            // removed here, or this instance keeps handling events after Uninit.
            _corporationWarnings.CorporationUpdatedEvent -= CorporationUpdatedHandler;

            _corporationEventProcessor.NewsMarkedAsSeenProcessedEvent -= NewsMarkedAsSeenProcessedHandler;
            _corporationEventProcessor.SalaryTakeProcessedEvent -= MemberSalaryTakenHandler;
            _corporationEventProcessor.EfficiencyIncomeProcessedEvent -= MemberEfficiencyEarnedHandler;
            _corporationEventProcessor.CorporationAssetsUpdateProcessedEvent -= CorporationAssetsUpdatedEvent;
            _corporationEventProcessor.CorporationNewsProcessedEvent -= CorporationNewsAddedHandler;
        }

        private void CorporationUpdatedHandler(MemberCorporationInfo newCorporationInfo, 
                                               CorporationMemberInfo memberInfo)
        {
            // A null corporation clears both caches, so both getters return null afterwards.
            if (newCorporationInfo == null)
            {
                _currentCorporationInfo = null;
                _currentMemberInfo = null;
                return;
            }

            _currentCorporationInfo = newCorporationInfo;
 
            // A null member info that comes with a non-null corporation keeps the previously
            // cached member info.
            if (memberInfo != null)
            {
                _currentMemberInfo = memberInfo;
            }
        }
    }
}
