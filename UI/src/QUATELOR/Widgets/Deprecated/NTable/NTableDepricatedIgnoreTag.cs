using UnityEngine;

namespace QUATELOR.Widgets.Deprecated
{
    /// <summary>
    /// Marks a row of an old table (e.g. a list header); the owner enables it on the rows it treats apart.
    /// </summary>
    public class NTableDepricatedIgnoreTag : MonoBehaviour
    {
    }
}
