/*
 * Wraps a stored quest progress record and exposes its completed and total counts, plus a ratio
 * clamped to 0..1. Add, Set and Complete write the completed count straight into the record passed
 * to the constructor, and each write then raises OnProgressChanged with that ratio. ToInfo builds
 * a separate record instead.
 */
using System;
using SA.Shared.Logic.Storable.Quests;
namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    public sealed class UserQuestProgress
    {
        #region Fields
        private readonly UserQuestProgressInfo _progressInfo;
        /// <summary>
        /// Invoked after the count is stored, so a handler that reads AmountCompleted sees the new
        /// value.
        /// </summary>
        public Action<float> OnProgressChanged;
        #endregion
        #region .ctor
        public UserQuestProgress(UserQuestProgressInfo container)
        {
            _progressInfo = container;
        }
        #endregion
        #region Properties
        public float Progress
        {
            get
            {
                // The division is done in float, so a zero AmountTotal does not throw. With 5
                // completed of 0, the quotient is positive infinity and clamps to 1. With 12 of
                // 10, it is 1.2 and clamps to 1.
                var value = (float) AmountCompleted/AmountTotal;
                if (value > 1.0f)
                    value = 1.0f;
                if (value < 0.0f)
                    value = 0.0f;
                return value;
            }
        }
        public int AmountCompleted
        {
            get { return _progressInfo.AmountCompleted; }
            private set
                {
                    _progressInfo.AmountCompleted = value;
                    if (OnProgressChanged != null)
                        OnProgressChanged(Progress);
                }
        }
        public int AmountTotal
        {
            get { return _progressInfo.AmountTotal; }
        }
        /// <summary>
        /// Read from the stored record, not derived from Progress; Complete only fills the count.
        /// </summary>
        public bool IsComplete { get { return _progressInfo.IsComplete; } }
        #endregion
        #region Operations
        /// <summary>
        /// A negative amount lowers the count, and Progress still clamps at 0.
        /// </summary>
        public void Add(int amount)
        {
            AmountCompleted += amount;
        }
        public void Set(int amount)
        {
            AmountCompleted = amount;
        }
        public void Complete()
        {
            AmountCompleted = AmountTotal;
        }
        /// <summary>
        /// Only the two counts are copied, and every other member of the new record keeps its
        /// default.
        /// </summary>
        public UserQuestProgressInfo ToInfo()
        {
            return new UserQuestProgressInfo
                {
                    AmountTotal = AmountTotal,
                    AmountCompleted = AmountCompleted
                };
        }
        #endregion
        #region Object
        public override string ToString()
        {
            // A Progress of 0.456 becomes 45.6, floors to 45 and prints as "45%".
            return (Math.Floor(Progress * 100)) + "%";
        }
        #endregion
    }
}
