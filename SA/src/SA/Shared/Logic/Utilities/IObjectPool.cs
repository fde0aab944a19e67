using System;

namespace SA.Shared.Logic.Utilities {
	/// <summary>
	/// Interface for classes that implements an object pool pattern.
	/// </summary>
	public interface IObjectPool:IPooledObjectProvider,IPooledObjectReleaser {
		/// <summary>
		/// The type of object this pool gives out and accepts back.
		/// </summary>
		Type ObjectType { get; }
	}

	/// <summary>
	/// Interface for classes that provide pooled objects.
	/// </summary>
	public interface IPooledObjectProvider {
		/// <summary>
		/// The untyped form, used when the element type is only known at runtime.
		/// </summary>
		object TakeObject();
	}

	/// <summary>
	/// Interface for classes that provide pooled objects of a given type.
	/// </summary>
	public interface IPooledObjectProvider<out T>:IPooledObjectProvider {
		/// <summary>
		/// T is covariant (out), so a provider of a derived type can be used where a provider of
		/// its base type is expected.
		/// </summary>
		T Take();
	}

	/// <summary>
	/// Interface for classes that provide getting object back to the pool.
	/// </summary>
	public interface IPooledObjectReleaser {
		/// <summary>
		/// Takes an object as plain object, so nothing in this signature checks its type against
		/// ObjectType.
		/// </summary>
		void Release(object o);
	}
}
