/*
 * Empty Unity PropertyAttribute that serves only as a marker on serialized fields.
 */
using UnityEngine;

namespace Core.Utilities.Other
{
    public class EnumFlagsAttribute : PropertyAttribute
    {
        public EnumFlagsAttribute()
        {
        }
    }
}
