/*
 * Keeps the user's active buffs in one list. The constructor rebuilds that list from the saved
 * inventory, and ToInfo writes it back. Each buff added through NAddBuff first stops and drops
 * every existing buff of the same boost type, so the new buff replaces them. NGetBuff reads the
 * strongest matching buff rather than summing them. Adding and removing raise OnBuffAdded and
 * OnBuffRemoved, and Unsubscribe detaches every handler of both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using SA.Common;
using SA.Common.BaseTypesUtilities;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.UserLogic;
using JetBrains.Annotations;

namespace SA.Shared.Logic.Modules.UserLogic.Buffs
{
    public class BuffsModule : BaseUserModule, IBuffsApplicator
    {
        #region Init

        public BuffsModule(User user, UserInfo userInfo)
            : base(user, userInfo)
        {
            // The capacity is the number of boost types without the default value, which matches
            // one buff per type.
            _buffs = new List<Buff>(BonusCount);

            // If there is no saved inventory or no saved buff list, the module starts with no
            // buffs.
            if (userInfo.InventoryModule == null || userInfo.InventoryModule.Buffs == null) return;

            foreach (BuffInfo buffStruct in userInfo.InventoryModule.Buffs)
            {
                // Saved entries of the CustomBuffInfo subtype become CustomBuff; all others become
                // plain Buff. Load then restores each one's saved state.
                var customBuffInfo = buffStruct as CustomBuffInfo;
                var buff = customBuffInfo != null
                    ? new CustomBuff(_user, customBuffInfo)
                    : new Buff(_user, buffStruct);

                buff.Load(buffStruct);

                _buffs.Add(buff);
            }
        }

        public event Action<Buff> OnBuffAdded;

        public event Action<Buff> OnBuffRemoved;

        #endregion


        private readonly List<Buff> _buffs;
        private static readonly int BonusCount = Utility.GetEnumCountWithoutDefault<BoostTypes>();
        public List<Buff> BuffList
        {
            get { return _buffs; }
        }

        public void Unsubscribe()
        {
           OnBuffAdded = null;
           OnBuffRemoved = null;
        }
        /// <summary>
        /// Only buffs whose params are of the battle item type are kept, and each is reduced to an
        /// EntityInfo carrying just the params id.
        /// </summary>
        public IEnumerable<EntityInfo> GetCombatBoosts() => _buffs
            .Select(b => b.Params)
            .Where(b => b.Type == ItemParams.ItemType.Battle)
            .Select(b => new EntityInfo {Id = b.Id});

        public override void ToInfo(UserInfo userInfo)
        {
            // With no buffs it writes nothing, so the Buffs value already in userInfo is left as
            // it was.
            if (_buffs.Count == 0) return;

            var buffsInfo = new List<BuffInfo>(_buffs.Count);
            foreach (Buff buff in _buffs)
            {
                buffsInfo.Add(buff.ToInfo());
            }

            userInfo.InventoryModule.Buffs = buffsInfo;
        }

        /// <summary>
        /// Null params are ignored. Otherwise a new buff is built and started before the overload
        /// stores it.
        /// </summary>
        public void NAddBuff(ItemParams buffParams)
        {
            if (buffParams == null) return;

            var buff = new Buff(_user, buffParams);
            buff.Start();
            NAddBuff(buff);
        }

        public void NAddBuff(Buff buffToAdd)
        {
            // Same-type buffs are cleared before the add, so the new buff is not swept out with
            // them. The event fires only once the buff is in the list.
            InstantComplete(buffToAdd.Params.BuffType);
            _buffs.Add(buffToAdd);
            OnBuffAdded?.Invoke(buffToAdd);
        }

        public void NRemoveBuff(Buff buff)
        {

            _buffs.FastRemove(buff);
            OnBuffRemoved?.Invoke(buff);
        }

        /// <summary>
        /// A buff whose Affected is null or empty matches any target; otherwise Affected must equal
        /// the argument exactly. For example, with default 0 and matching quantities 10 and 25, the
        /// result is 25. If every match is below the default, the default is returned.
        /// </summary>
        public decimal NGetBuff(BoostTypes type, string affected, decimal defaultValue)
        {
            decimal maxValue = defaultValue;
            foreach (Buff buff in _buffs)
            {
                if (buff.Params.BuffType != type)
                    continue;

                if (!string.IsNullOrEmpty(buff.Params.Affected) && !buff.Params.Affected.Equals(affected))
                    continue;

                maxValue = Math.Max((decimal)buff.Params.Quantity, maxValue);
            }

            return maxValue;
        }

        /// <summary>
        /// The handler must not add or remove buffs, because changing a List inside its foreach
        /// throws InvalidOperationException.
        /// </summary>
        public void ForEach(Action<Buff> handler)
        {
            foreach (var buff in _buffs)
            {
                handler.Invoke(buff);
            }
        }

        public List<Buff> GetBuffsOfType(BoostTypes t)
        {
            // Returns a new list, so changing it does not touch the module's buffs.
            return _buffs.Where(b => b.Params.BuffType == t).ToList();
        }

        private void InstantComplete(BoostTypes buffType)
        {
            // Matches are collected first and removed afterwards, because removing from _buffs
            // inside its own foreach would throw. The list is allocated only when a match exists.
            List<Buff> removeList = null;

            foreach (Buff buff in _buffs)
            {
                if (buff.Params.BuffType != buffType)
                    continue;

                if (removeList == null)
                    removeList = new List<Buff>();

                removeList.Add(buff);
            }

            if (removeList != null)
            {
                foreach (Buff buff in removeList)
                {
                    // Its timeline is stopped too, so its end does not come while the new buff runs.
                    buff.Stop();
                    _buffs.FastRemove(buff);
                }
            }
        }
    }
}
