/*
 * Shows the technology lists of a report once its view is activated. The left side, with combat
 * and civil lists and a header, always shows. The right side appears only for battle reports,
 * where it holds the second side's lists. After the lists are filled, ResizeByContent recomputes
 * heights from the inside out so the outer widget fits the new content.
 */
using QUATELOR.Common;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens
{
   public class ReportTechnologiesView : ViewExtended<ReportTechnologiesViewModel, ReportViewParams>
   {
      [SerializeField] private QUATELORLabelLocale _headerLeftLabel       = null;
      [SerializeField] private QUATELORLabelLocale _headerRightLabel      = null;
      [SerializeField] private ReportTechnologiesList _leftCombatTechs     = null;
      [SerializeField] private ReportTechnologiesList _leftCivilTechs      = null;
      [SerializeField] private ReportTechnologiesList _rightCombatTechs    = null;
      [SerializeField] private ReportTechnologiesList _rightCivilTechs    = null;
      [SerializeField] private GameObject _background       = null;
      [SerializeField] private UIWidget _content          = null;
      [SerializeField] private UIWidget _widget          = null;
      [SerializeField] private UIWidget _topLists    = null;
      [SerializeField] private UIWidget _bottomLists    = null;
      [SerializeField] private UITable _table    = null;
      /// <summary>
      /// Extra height added to the content only for battle reports, for example 20 pixels when the
      /// right side and background are visible.
      /// </summary>
      [SerializeField] private int _heightOffset = 0;
      
      /// <summary>
      /// The ViewModel is read after base.OnActivated. Lists are filled before ResizeByContent
      /// because the resize measures their content.
      /// </summary>
      protected override void OnActivated(bool instantly)
      {
         base.OnActivated(instantly);
         
         _headerLeftLabel.Id = ViewModel.LeftHeaderLocale;
         // Only the left header gets a locale id from the view model; the right header is just
         // shown or hidden.
         _headerRightLabel.gameObject.SetActive(ViewModel.IsBattleReport);
         
         _leftCombatTechs.Setup(ViewModel.LeftCombatTechs, ViewModel.LeftCombatTechPower);
         _leftCivilTechs.Setup(ViewModel.LeftCivilTechs, ViewModel.LeftCivilTechPower);
         
         _rightCombatTechs.gameObject.SetActive(ViewModel.IsBattleReport);
         _rightCivilTechs.gameObject.SetActive(ViewModel.IsBattleReport);
         
         // The hidden right lists are not filled for espionage reports, so they keep any earlier
         // content.
         if (ViewModel.IsBattleReport)
         {
            _rightCombatTechs.Setup(ViewModel.RightCombatTechs, ViewModel.RightCombatTechPower);
            _rightCivilTechs.Setup(ViewModel.RightCivilTechs, ViewModel.RightCivilTechPower);
         }
         
         ResizeByContent();
      }

      /// <summary>
      /// Order matters: the background is turned off while sizes are measured. The top and bottom
      /// lists are resized before the table repositions them, and the table positions are set
      /// before the content is measured. Only after that is _widget given the content height.
      /// </summary>
      private void ResizeByContent()
      {
         _background.gameObject.SetActive(false);
         ReportHelper.ResizeByContent(_topLists);
         ReportHelper.ResizeByContent(_bottomLists);
         _table.Reposition();
         // With _heightOffset of 20, a battle report's content becomes its measured height plus
         // 20, while an espionage report gets the measured height alone.
         int sizeOffset = ViewModel.IsBattleReport ? _heightOffset : 0;

         ReportHelper.ResizeByContent(_content, sizeOffset);
         _widget.height = _content.height;
         
         // The background returns only for battle reports, so espionage reports end up with no
         // background.
         _background.gameObject.SetActive(ViewModel.IsBattleReport);
      }
   }
}
