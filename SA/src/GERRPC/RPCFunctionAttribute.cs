using System;
using Comfort.Communication;

namespace GERRPC
{
    /// <summary>
    /// Marks a protocol delegate as a remote call under the given name. It is the category that
    /// TypesRegistryFactory collects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate,
        AllowMultiple = false, Inherited = false)]
    public class RPCFunctionAttribute : RemoteProcedureAttribute
    {
        public RPCFunctionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
