/*
 * Routes a call made through an interface method to the delegate stored at that method's index,
 * where the indexes come from the interface mapping of the implementing type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
namespace Comfort.Communication
{
	public class Proxy4Interface<TInterface>
	{
		private readonly Delegate[] _delegates;
		private readonly Dictionary<MethodBase, int> _mapping;

		protected Proxy4Interface(Delegate[] delegates)
		{
			_delegates = delegates;
			_mapping = GetType().GetInterfaceMapping(typeof(TInterface));
		}
		
		public Proxy4Interface(Delegate[] delegates, object obj)
		{
			_delegates = delegates;
			_mapping = obj.GetType().GetInterfaceMapping(typeof(TInterface));
		}

		public Delegate GetDelegate(MethodBase methodBase)
		{
			// A method outside the mapping throws KeyNotFoundException; delegates[i] must belong
			// to the i-th mapped method.
			return _delegates[_mapping[methodBase]];
		}

		public void Call(MethodBase methodBase, params object[] args)
		{
			var del = GetDelegate(methodBase);
			if (args != null && args.Length > 0)
			{
				del.DynamicInvoke(args);
			}
			else
			{
				del.DynamicInvoke();
			}
		}
	}
}
