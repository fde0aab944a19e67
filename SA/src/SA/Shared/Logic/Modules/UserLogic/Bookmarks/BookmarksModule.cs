/*
 * Loads a user's planet bookmarks from saved data into UserBookmarks, which holds the slot list
 * and the slot capacity, and writes them back in ToInfo. BookmarksModule looks up each bookmarked
 * planet's owner name in the galaxy on load and on update, and otherwise delegates to
 * UserBookmarks. Slot ids run from 1 to the capacity, and a slot type of -1 in an update deletes
 * the slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;

namespace SA.Shared.Logic.Modules.UserLogic.Bookmarks
{
    public sealed class BookmarksModule : BaseUserModule
    {
        #region Fields

        private readonly UserBookmarks _userBookmarks;
        #endregion

        public BookmarksModule(User user, UserInfo userInfo)
            : base(user, userInfo)
        {
            BookmarksInfo bookmarks = userInfo.SystemModule.Bookmarks;

            var slots = new List<BookmarkSlot>();
            int availableCount;
            // With no saved bookmarks, the user starts with the default capacity and no slots.
            if (bookmarks == null)
            {
                availableCount = GameParams.Instance.BookmarkDefaultSlotCount;
            }
            else
            {
                // The loaded capacity is never below the default: with default 5, a saved 3 loads
                // as 5 and a saved 7 stays 7.
                availableCount = bookmarks.AvaibleBookmarks < GameParams.Instance.BookmarkDefaultSlotCount
                    ? GameParams.Instance.BookmarkDefaultSlotCount
                    : bookmarks.AvaibleBookmarks;

                foreach (BookmarkSlotInfo bm in bookmarks.Slots)
                {
                    // The owner name is null when the galaxy has no entity for the planet.
                    var galaxyEntity = user.Galaxy.GetEntity(bm.PlanetId);
                    slots.Add(new BookmarkSlot
                    {
                        Id = bm.Id,
                        PlanetId = bm.PlanetId,
                        TypeShared = (BookmarkTypeShared)bm.Type,
                        Comment = bm.Comment,
                        UserName = galaxyEntity != null ? galaxyEntity.UserName : null
                    });
                }

            }

            _userBookmarks = new UserBookmarks(slots, availableCount);
        }

        #region API

        public int AvailableCount { get { return _userBookmarks.AvailableCount; } }
        /// <summary>
        /// Capacity minus stored slots: capacity 7 with 4 slots gives 3.
        /// </summary>
        public int EmptySlots { get { return _userBookmarks.EmptySlots; } }
        /// <summary>
        /// UserBookmarks.Slots returns fresh copies, so changing a returned slot or the returned
        /// list does not alter the stored bookmarks.
        /// </summary>
        public IList<BookmarkSlot> Slots { get { return _userBookmarks.Slots; } }

        public void AddSlots(int count)
        {
            _userBookmarks.AddSlots(count);
        }

        public uint NewSlotPrice()
        {
            return _userBookmarks.NewSlotPrice();
        }

        public bool ValidateSlot(int id)
        {
            return _userBookmarks.ValidateSlot(id);
        }

        public void UpdateSlot(BookmarkSlotInfo slot)
        {
           var galaxyEntity =  _user.Galaxy.GetEntity(slot.PlanetId);
            string userName = galaxyEntity != null ? galaxyEntity.UserName : null;
            _userBookmarks.UpdateSlot(slot, userName);
        }

        public bool GetAvaibleId(out int id)
        {
            return _userBookmarks.GetAvaibleId(out id);
        }

        #endregion

        public override void ToInfo(UserInfo info)
        {
            // Owner names are not stored; they are looked up again on the next load.
            info.SystemModule.Bookmarks = new BookmarksInfo
            {
                Slots = _userBookmarks.Slots.Select(bm => new BookmarkSlotInfo
                {
                    Id = bm.Id,
                    PlanetId = bm.PlanetId,
                    Type = (int)bm.TypeShared,
                    Comment = bm.Comment
                }).ToArray(),
                AvaibleBookmarks = _userBookmarks.AvailableCount
            };
        }
    }

    /// <summary>
    /// Логика закладок
    /// </summary>
    public sealed class UserBookmarks
    {
        #region Fields

        private int _availableCount;
        private readonly List<BookmarkSlot> _slots;

        #endregion

        /// <summary>
        /// Keeps the given list itself, so later updates change that list directly.
        /// </summary>
        public UserBookmarks(List<BookmarkSlot> slots, int availableCount)
        {
            _slots = slots;
            _availableCount = availableCount;
        }

        #region API

        /// <summary>Общее количество доступных закладок</summary>
        public int AvailableCount { get { return _availableCount; } }
        /// <summary>Количество свободных закладок</summary>
        public int EmptySlots { get { return _availableCount - _slots.Count; } }

        /// <summary>Список закладок</summary>
        public IList<BookmarkSlot> Slots { get { return _slots.Select(x => new BookmarkSlot {Id = x.Id, PlanetId = x.PlanetId, TypeShared = x.TypeShared, Comment = x.Comment, UserName = x.UserName}).ToList(); } }

        /// <summary>Добавить закладку</summary>
        /// <param name="count">Количество</param>
        public void AddSlots(int count)
        {
            _availableCount += count;
        }

        /// <summary>Цена нового слота</summary>
        /// <returns>Цена</returns>
        public uint NewSlotPrice()
        {
            // The price grows linearly with the slots bought beyond the default. With default 5
            // and cost 100, capacity 5 gives 100 and capacity 7 gives 300.
            return (uint)((_availableCount - GameParams.Instance.BookmarkDefaultSlotCount + 1) * GameParams.Instance.BookmarkSlotCost);
        }

        /// <summary>Проверить слот</summary>
        /// <param name="id">Идентификатор</param>
        /// <returns>Сушествует или нет</returns>
        public bool ValidateSlot(int id)
        {
            // Valid ids run from 1 to the capacity inclusive; 0 and negative ids are rejected.
            return id > 0 && id <= _availableCount;
        }

        /// <summary>Обновить слот</summary>
        /// <param name="slot">Информация о слоте</param>
        public void UpdateSlot(BookmarkSlotInfo slot, string userName)
        {
            // Type -1 deletes every slot with this id and creates no slot.
            if (slot.Type == -1)
            {
                _slots.RemoveAll(x => x.Id == slot.Id);
                return;
            }
            
            // Otherwise the slot is updated in place, or created on first use, and all its fields
            // are overwritten from the incoming info. The id is not checked against the capacity
            // here.
            BookmarkSlot userSlot = _slots.FirstOrDefault(s => s.Id == slot.Id);

            if (userSlot == null)//если первая установка закладки
            {
                userSlot = new BookmarkSlot
                {
                    Id = slot.Id,
                };
                _slots.Add(userSlot);
            }

            userSlot.Comment = slot.Comment;
            userSlot.PlanetId = slot.PlanetId;
            userSlot.TypeShared = (BookmarkTypeShared)slot.Type;
            userSlot.UserName = userName;
        }

        /// <summary>Получить доступный идентификатор</summary>
        /// <param name="id">Доступный идентификатор</param>
        /// <returns>Сушествует или нет</returns>
        public bool GetAvaibleId(out int id)
        {
            // Finds the smallest free id from 1 to the capacity: capacity 3 with ids 1 and 3 gives
            // 2. When every id is taken, or the capacity is 0, DefaultIfEmpty yields 0 and the
            // method returns false.
            IEnumerable<int> bookmarkIds = Slots.Select(x => x.Id);
            id = Enumerable.Range(1, AvailableCount).Except(bookmarkIds).DefaultIfEmpty().Min();
            return id != 0 && id <= AvailableCount;
        }

        #endregion
    }
}
