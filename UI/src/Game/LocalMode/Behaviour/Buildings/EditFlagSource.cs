using System;
using Client.Helpers;
using SA.Shared.Logic.Storable.Corporations;
using UnityEngine;

namespace Game.LocalMode.Behaviour.Buildings
{
    /// <summary>
    /// A corporation flag being edited. Edits change Flag at once; Reset(true) keeps them as the new
    /// starting point and Reset(false) goes back to the last kept flag (none at first).
    /// </summary>
    public class EditFlagSource : IFlagSource
    {
        private CorporationFlag? _kept;

        public CorporationFlag? Flag { get; private set; }

        /// <summary>
        /// Raised after every change of Flag.
        /// </summary>
        public event Action Changed;

        /// <summary>
        /// Whether a flag provider shows this source now.
        /// </summary>
        public bool IsAttached { get; private set; }

        public void Attached()
        {
            IsAttached = true;
        }

        public void Dettached()
        {
            IsAttached = false;
        }

        public void Edit(CorporationFlag flag)
        {
            Flag = flag;
            OnChanged();
        }

        public void Reset(bool keepChanges)
        {
            if (keepChanges)
            {
                _kept = Flag;
                return;
            }

            Flag = _kept;
            OnChanged();
        }

        /// <summary>
        /// The emblem's cell in the logo atlas; the emblem number is not part of the shared flag.
        /// </summary>
        public void EditFrontSprite(Vector2 offset, byte number)
        {
            CorporationFlag flag = Flag.GetValueOrDefault();
            flag.Foreground = new SharedCorporationSprite((byte)offset.x, (byte)offset.y, flag.Foreground.Color);
            Edit(flag);
        }

        /// <summary>
        /// The substrate's cell in the logo atlas; the substrate number is not part of the shared flag.
        /// </summary>
        public void EditBackSprite(Vector2 offset, byte number)
        {
            CorporationFlag flag = Flag.GetValueOrDefault();
            flag.Background = new SharedCorporationSprite((byte)offset.x, (byte)offset.y, flag.Background.Color);
            Edit(flag);
        }

        public void EditFrontSpriteColor(Color color)
        {
            CorporationFlag flag = Flag.GetValueOrDefault();
            SharedCorporationSprite sprite = flag.Foreground;
            sprite.Color = SharedSpriteHelper.ColorToShared(color);
            flag.Foreground = sprite;
            Edit(flag);
        }

        public void EditBackSpriteColor(Color color)
        {
            CorporationFlag flag = Flag.GetValueOrDefault();
            SharedCorporationSprite sprite = flag.Background;
            sprite.Color = SharedSpriteHelper.ColorToShared(color);
            flag.Background = sprite;
            Edit(flag);
        }

        public void EditBackgroundColor(Color color)
        {
            CorporationFlag flag = Flag.GetValueOrDefault();
            flag.Color = SharedSpriteHelper.ColorToShared(color);
            Edit(flag);
        }

        private void OnChanged()
        {
            Changed?.Invoke();
        }
    }
}
