/*
 * MonoBehaviour that holds a serialised array of Unity objects.
 */
using UnityEngine;

namespace SA.Resources
{
    public class LocalResourcesHolder : MonoBehaviour
    {        
        public Object[] resources;
    }    
}
