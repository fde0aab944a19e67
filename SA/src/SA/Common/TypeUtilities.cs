/*
 * Lists, by reflection, the types that can be assigned to a base type, apart from the base type
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SA.Common
{
    public static class TypeUtilities
    {
        public static IEnumerable<Type> GetAllDerivedTypes<T>(bool includeAbstract = false)
        {
            return GetAllDerivedTypes(typeof(T), includeAbstract);
        }

        public static IEnumerable<Type> GetAllDerivedTypes(Type baseType, bool includeAbstract = false)
        {
            return GetAllDerivedTypes(baseType, new[] {baseType.Assembly}, includeAbstract);
        }
        
        public static IEnumerable<Type> GetAllDerivedTypes(Type baseType, IEnumerable<Assembly> assemblies, bool includeAbstract = false)
        {
            // Interfaces report IsAbstract. So false drops both interfaces and abstract classes,
            // while true drops only interfaces. For example, with IFoo, abstract A : IFoo and B :
            // A, false yields B and true yields A and B.
            return assemblies.SelectMany(a => a.GetTypes()).Where(t =>
                baseType.IsAssignableFrom(t) 
                && (includeAbstract ? !t.IsInterface : !t.IsAbstract) 
                && t != baseType);
        }
    }
}
