/*
 * Marks methods, interfaces or delegates as remote procedures; it carries no data.
 */
using System;
namespace Comfort.Communication
{
	[AttributeUsage(
		AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate,
		AllowMultiple = false, Inherited = false)]
	public class RemoteProcedureAttribute : Attribute
	{
	}
}
