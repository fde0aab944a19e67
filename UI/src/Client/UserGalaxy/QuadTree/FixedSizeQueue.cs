/*
 * List-backed queue that keeps at most Limit elements. When a new element pushes the count over
 * Limit, it drops the oldest elements from the front and reports each one through
 * OnElementRemoved. It can refuse duplicates, average IConvertible contents, and be enumerated
 * oldest first.
 */
namespace Client.UserGalaxy.QuadTree
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Size fixed queue
	/// </summary>
	/// <typeparam name="T">Any type</typeparam>
	public class FixedSizeQueue<T> : IEnumerable<T>
	{
		/// <summary>
		/// Queue itself
		/// </summary>
		protected readonly List<T> Queue;

		private readonly bool _allowDuplicates;
		
		/// <summary>
		/// Starting with an empty handler lets Enqueue raise the event without a null check.
		/// </summary>
		public event Action<T> OnElementRemoved = element => { };

		/// <summary>
		/// With Limit 0, every Enqueue removes the element it just added and raises
		/// OnElementRemoved for it, so the queue stays empty.
		/// </summary>
		public FixedSizeQueue()
			: this(0)
		{
		}

		public FixedSizeQueue(int limit)
			: this(limit, true)
		{
		}

		public FixedSizeQueue(int limit, bool allowDuplicates)
		{
			_allowDuplicates = allowDuplicates;
			Queue = new List<T>(limit);
			Limit = limit;
		}

		/// <summary>
		/// Max count of elements in queue
		/// </summary>
		public int Limit { get; private set; }

		/// <summary>
		/// Enqueue new instance
		/// </summary>
		/// <param name="obj">New value</param>
		public bool Enqueue(T obj)
		{
			// When duplicates are refused, a value already present is not added, false is
			// returned, and nothing is evicted.
			if (!_allowDuplicates && Queue.Contains(obj))
			{
				return false;
			}
			
			Queue.Add(obj);
			lock (this)
			{
				// Trims from index 0, so the oldest elements go first. With limit 3 and contents
				// 1, 2, 3, enqueueing 4 leaves 2, 3, 4 and raises the event for 1.
				while (Queue.Count > Limit)
				{
					var removed = Queue[0];
					Queue.RemoveAt(0);
					OnElementRemoved(removed);
				}
			}

			return true;
		}

		/// <summary>
		/// Check whether the queue contains the instance
		/// </summary>
		/// <param name="obj">Instance to look for</param>
		/// <returns>True if the instance is in the queue</returns>
		public bool Contains(T obj)
		{
			return Queue.Contains(obj);
		}


		/// <summary>
		/// Get instance by index
		/// </summary>
		/// <param name="index">Index</param>
		/// <returns>Corresponding instance</returns>
		public T GetByIndex(int index)
		{
			return Queue[index];
		}


		/// <summary>
		/// Remove desired instance
		/// </summary>
		/// <param name="obj">Instance to remove</param>
		/// <returns>True if element was removed</returns>
		public bool RemoveSilent(T obj)
		{
			// Unlike eviction, this removal does not raise OnElementRemoved; Clear also removes
			// elements without raising it.
			return Queue.Remove(obj);
		}

		/// <summary>
		/// Fill queue with default instance
		/// </summary>
		public void FillWithDefault()
		{
			// When duplicates are refused, at most one default value is added. Otherwise Limit
			// defaults are enqueued, which evicts all earlier contents and raises the event for
			// each.
			for (var count = 0; count < Limit; count++)
			{
				Enqueue(default);
			}
		}

		/// <summary>
		/// Get average of all values
		/// </summary>
		/// <returns>Average value</returns>
		public T GetAverage()
		{
			// Only the first element is tested for IConvertible. Values are summed as double and
			// converted back to T, so ints 1 and 2 average to 1.5, which Convert.ChangeType rounds
			// to 2. An empty queue, or a first element that is not convertible, gives default.
			if (Queue.Count > 0 && Queue[0] is IConvertible)
			{
				double result = 0;
				foreach (var value in Queue)
				{
					result += Convert.ToDouble(value);
				}

				result /= Queue.Count;

				return (T) Convert.ChangeType(result, typeof(T));
			}

			return default;
		}

		/// <summary>
		/// Get head of colection
		/// </summary>
		/// <returns>Corresponding instance</returns>
		public T PeekOrDefault()
		{
			// The head is the oldest element at index 0; an empty queue gives default.
			return Queue.Count <= 0 ? default : Queue[0];
		}

		/// <summary>
		/// Get count of elements in queue
		/// </summary>
		public int Count => Queue.Count;

		/// <summary>
		/// Clear queue
		/// </summary>
		public void Clear()
		{
			Queue.Clear();
		}

		#region IEnumerable Implementation

		/// <summary>
		/// Get enumerator
		/// </summary>
		/// <returns>Enumerator</returns>
		public IEnumerator<T> GetEnumerator()
		{
			return Queue.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
