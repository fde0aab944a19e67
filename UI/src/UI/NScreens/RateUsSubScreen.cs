using QUATELOR.Screens;

namespace UI.NScreens
{
    /// <summary>
    /// Класс окна совершения оценки игры
    /// </summary>
    public class RateUsSubScreen : QUATELORSubScreenMVVM<SubwindowScreenParameters>
    {
        #region Screen type

        /// <summary>
        /// The screen system uses this value to map ScreenType.RateUs to this sub-screen.
        /// </summary>
        public override ScreenType ScreenType
        {
            get { return ScreenType.RateUs; }
        }

        #endregion
    }
}
