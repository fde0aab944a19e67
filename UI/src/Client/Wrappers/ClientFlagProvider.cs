using Game.LocalMode.Behaviour.Buildings;
using SA.Shared.Logic.Storable.Corporations;
using UnityEngine;

namespace Client.Wrappers
{
    /// <summary>
    /// The corporation flag the client shows: the flag of the attached edit source while one is
    /// attached (a flag being made or changed), otherwise the flag of the user's corporation.
    /// </summary>
    public class ClientFlagProvider : ClientBase
    {
        private EditFlagSource _editSource;
        private FlagVisuals _visuals;

        public EditFlagSource GetEditFlagSource()
        {
            return _editSource;
        }

        public void AttachEditSource(EditFlagSource source)
        {
            if (_editSource != null)
            {
                _editSource.Changed -= UpdateVisuals;
                _editSource.Dettached();
            }

            _editSource = source;
            if (_editSource != null)
            {
                _editSource.Changed += UpdateVisuals;
                _editSource.Attached();
            }

            UpdateVisuals();
        }

        public void DettachEditSource()
        {
            AttachEditSource(null);
        }

        /// <summary>
        /// Keeps an attached source; otherwise attaches a new one that starts from the given flag.
        /// </summary>
        public void CreateOrAttachEditSource(CorporationFlag flag)
        {
            if (_editSource != null)
            {
                return;
            }

            var source = new EditFlagSource();
            source.Edit(flag);
            AttachEditSource(source);
        }

        /// <summary>
        /// Visuals of the flag shown now.
        /// </summary>
        public FlagVisuals GetFlagVisuals()
        {
            UpdateVisuals();
            return _visuals;
        }

        public override void Uninit()
        {
            DettachEditSource();
            base.Uninit();
        }

        private void UpdateVisuals()
        {
            if (_visuals == null)
            {
                var gameObject = new GameObject("-FlagVisuals");
                Object.DontDestroyOnLoad(gameObject);
                _visuals = gameObject.AddComponent<FlagVisuals>();
            }

            _visuals.SetFlag(CurrentFlag);
        }

        private CorporationFlag CurrentFlag
        {
            get
            {
                if (_editSource != null)
                {
                    return _editSource.Flag.GetValueOrDefault();
                }

                return User != null && User.Corporations.InCorporation ? User.Corporations.Flag : default(CorporationFlag);
            }
        }
    }
}
