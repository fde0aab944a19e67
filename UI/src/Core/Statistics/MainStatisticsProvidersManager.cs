/*
 * At Init, adds a DiagInfoStatisticsProvider component to the same GameObject. Events only start
 * once StartSendingDiagInfoEvents calls the provider's own Init, which throws if Init here never
 * ran. Uninit is skipped when no provider exists.
 */
using UnityEngine;

namespace Core.Statistics
{
	public class MainStatisticsProvidersManager : MonoBehaviour {

        private DiagInfoStatisticsProvider DiagInfoProvider;

		public void Init () {
            DiagInfoProvider = gameObject.AddComponent<DiagInfoStatisticsProvider>();
        }

        public void Uninit()
        {   
            if (DiagInfoProvider != null)
                DiagInfoProvider.Uninit();
        }

        public void StartSendingDiagInfoEvents()
        {
            DiagInfoProvider.Init();    
        }
    }
}
