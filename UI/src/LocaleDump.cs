/*
 * Editor context-menu helper that logs the Id of every localized label below this object, one per
 * line, inactive ones included.
 */
using UnityEngine;

using QUATELOR.Localization;

public class LocaleDump : MonoBehaviour
{
    [ContextMenu("Get Locale Dump")]
    private void GetLocaleDump()
    {
        QUATELORLabelLocale[] labels = GetComponentsInChildren<QUATELORLabelLocale>(true);
        string dump = string.Empty;
        for (int i = 0; i < labels.Length; i++)
        {
            dump += labels[i].Id + "\n";
        }

        Debug.Log(dump);
    }
}
