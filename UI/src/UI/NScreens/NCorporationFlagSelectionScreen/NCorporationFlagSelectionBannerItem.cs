/*
 * List item that shows one flag emblem. On enable, both logo colors are set to white. Activate
 * copies the item's index and front layer offsets into the logo visuals. ImageOffset reports those
 * offsets, or zero before any item has been applied. Selection marking has no visual effect.
 */
using Game.LocalMode.Behaviour.Buildings;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using UnityEngine;

namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    public class NCorporationFlagSelectionBannerItem : MonoBehaviour, IListItem<BannerListItemViewModel, IListItemParent>
    {
        #region Serialization
        [SerializeField]
        protected UISprite EmblemSprite;
        [SerializeField]
        protected CorporationLogoVisuals LogoVisuals;
        #endregion

        #region Private members
        BannerListItemViewModel _source;
        #endregion

        #region Public members
        public int CorpFlagEmblemNumber { get; private set; }
        #endregion

        public void OnEnable()
        {
            LogoVisuals.LogoColor1 = Color.white;
            LogoVisuals.LogoColor2 = Color.white;
            LogoVisuals.UpdateMaterial();
        }
        
        public void Activate(BannerListItemViewModel source, IListItemParent parent)
        {
            // A null item keeps the emblem number and offsets from the previous activation.
            if(source == null)
            {
                return;
            }
            _source = source;

            // The byte index is widened to int so it can be read as the emblem number of this
            // item.
            CorpFlagEmblemNumber = _source.Index;
            LogoVisuals.LogoFrontLayerX = _source.OffsetX;
            LogoVisuals.LogoFrontLayerY = _source.OffsetY;
            LogoVisuals.UpdateMaterial();
        }

        public Vector2 ImageOffset { get { return _source == null ? Vector2.zero : new Vector2(_source.OffsetX, _source.OffsetY); } }


        #region IListItem implementation
        public void MarkAsSelected()
        { }

        public void MarkAsUnselected()
        { }
        #endregion
    }
}
