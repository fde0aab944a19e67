using System;

namespace GERRPC
{
    /// <summary>
    /// Names the connection a remote call goes over. It is not a RemoteProcedureAttribute itself:
    /// a delegate carries it beside RPCFunction, and the registry looks up exactly one
    /// RemoteProcedureAttribute per type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate,
        AllowMultiple = false, Inherited = false)]
    public class RPCConnectionPropertyAttribute : Attribute
    {
        public RPCConnectionPropertyAttribute(string connectionName)
        {
            ConnectionName = connectionName;
        }

        public string ConnectionName { get; private set; }
    }
}
