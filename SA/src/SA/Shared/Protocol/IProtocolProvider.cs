using System;
using System.Linq;
using System.
Text;

namespace SA.Shared.Protocol {
	/// <summary>
	/// Contract for classes that implement response-based protocol system
	/// </summary>
	public interface IProtocolProvider {

        /// <summary>
        /// Ping
        /// </summary>
        TimeSpan Ping { get; }

        /// <summary>
        /// Event indicating any errors during reception or processing of the incoming response
        /// </summary>
        event Action<Exception> OnError;
		
		/// <summary>
		/// Adds object to responseSent pool and returns associated index
		/// </summary>
		/// <typeparam name="T">Object type</typeparam>
		/// <returns></returns>
		long Add<T>( T obj ) where T : class;

		/// <summary>
		/// Removes object from responseSent pool
		/// </summary>
		/// <typeparam name="T">Object type</typeparam>
		/// <returns></returns>
		bool Remove<T>( T obj ) where T : class;

		/// <summary>
		/// Removes object from responseSent pool by index
		/// </summary>
		/// <typeparam name="T">Object type</typeparam>
		/// <returns></returns>
		bool Remove<T>( long index ) where T : class;

		/// <summary>
		/// Gets object from responseSent pool
		/// </summary>
		/// <typeparam name="T">Object type</typeparam>
		/// <returns></returns>
		T Get<T>() where T : class;

		/// <summary>
		/// Gets object from responseSent pool by indexKey
		/// </summary>
		/// <typeparam name="T">Object type</typeparam>
		/// <param name="index">Index key</param>
		/// <returns></returns>
		T Get<T>( long index ) where T : class;
	}
}
