using QUATELOR.Screens;
using QUATELOR;
using UnityEngine;

namespace UI.NStandalones
{
    /// <summary>
    /// Класс-заглушка для вызова окна RateUsScreen.
    /// Для проверки функционала окна написан класс, вызывающее окно при немудллтельном нажатии 9-ой цифры(крупной) на клавиатуре.
    /// </summary>
    public class RateUsScreenDebugCall : MonoBehaviour
    {
        /// <summary>
        /// Pressing the 9 key in the top digit row opens the rate-us screen directly, bypassing the
        /// cooldown logic in RateUsSubScreenCall.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Alpha9))
                Core.MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.RateUs, new SubwindowScreenParameters());
        }
    }
}
