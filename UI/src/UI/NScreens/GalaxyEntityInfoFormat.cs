/*
 * Fills the top and bottom labels of an entity info widget from a GalaxyEntityViewInfo, in several
 * variants chosen by screen. Each public entry point builds two lines of text. The first is the
 * name. The second is either a localized pirate level or the corporation tag. Each entry point
 * then toggles the pirate content object and hands both strings to SetupText, which hides any
 * label whose text is null or empty. Default and ReportsList give the same output, while
 * ReportTitle and Report differ only in whether the pirate icon may show.
 */
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Storable.Reports.Flight;


namespace UI.NScreens
{
    public static class GalaxyEntityInfoFormat
    {
        /// <summary>
        /// Localization key whose text is used as a format string, with the entity level filling
        /// its {0} slot.
        /// </summary>
        private const string PirateLevelKey = "reportsscreen_pirate_level";

        public static void Default(GalaxyEntityViewInfo entityInfo, GalaxyEntityInfoWidgetParams widgetParams)
        {
            string topText;
            // A single space rather than empty, so SetupText keeps the bottom label active even
            // for a non-pirate outside any corporation.
            string bottomText = " ";

            widgetParams.PirateContent.SetActive(entityInfo.IsPirate);

            if(entityInfo.IsPirate)
            {
                topText = string.Format("{0}", entityInfo.Name);
                bottomText = string.Format(QUATELOR.Localization.NLocaleSystem.GetString(PirateLevelKey), entityInfo.Level);
            }
            else
            {
                topText = string.Format("{0}", entityInfo.Name);
                if(entityInfo.InCorporation)
                {
                    bottomText = string.Format("[b][{0}][-]", entityInfo.CorpTag);
                }
            }

            SetupText(widgetParams.TopLabel, widgetParams.BottomLabel, topText, bottomText);
        }

        public static void ReportTitle(GalaxyEntityViewInfo entityInfo, GalaxyEntityInfoWidgetParams widgetParams)
        {
            FormatReport(entityInfo, widgetParams, false);
        }

        public static void Report(GalaxyEntityViewInfo entityInfo, GalaxyEntityInfoWidgetParams widgetParams)
        {
            FormatReport(entityInfo, widgetParams, true);
        }

        private static void FormatReport(GalaxyEntityViewInfo entityInfo, GalaxyEntityInfoWidgetParams widgetParams, bool showPirateIcon)
        {
            string topText;
            // Empty here, unlike in Default, so the bottom label is hidden when a non-pirate has
            // no corporation.
            string bottomText = string.Empty;

            widgetParams.PirateContent.SetActive(entityInfo.IsPirate && showPirateIcon);

            if(entityInfo.IsPirate)
            {
                topText = string.Format("{0}", entityInfo.Name);
                bottomText = string.Format(QUATELOR.Localization.NLocaleSystem.GetString(PirateLevelKey), entityInfo.Level);
            }
            else
            {
                topText = string.Format("{0}", entityInfo.Name);
                if(entityInfo.InCorporation)
                {
                    // The report variant shows the corporation name before the bolded tag.
                    bottomText = string.Format("{0} [b][{1}][-]", entityInfo.CorpName, entityInfo.CorpTag);
                }
            }
            
            SetupText(widgetParams.TopLabel, widgetParams.BottomLabel, topText, bottomText);
        }

        public static void ReportsList(GalaxyEntityViewInfo entityInfo, GalaxyEntityInfoWidgetParams widgetParams)
        {
            Default(entityInfo, widgetParams);
        }

        /// <summary>
        /// Either label may be null and is then skipped; a label whose string is null or empty is
        /// hidden but still given that text.
        /// </summary>
        private static void SetupText(UILabel topLabel, UILabel bottomLabel, string topText, string bottomText)
        {
            var validTopText = !string.IsNullOrEmpty(topText);
            var validBottomText = !string.IsNullOrEmpty(bottomText);

			if (topLabel != null)
            {
                topLabel.gameObject.SetActive(validTopText);
                topLabel.text = topText;
            }

            if (bottomLabel != null)
            {
                bottomLabel.gameObject.SetActive(validBottomText);
                bottomLabel.text = bottomText;
            }			
        }
    }
}
