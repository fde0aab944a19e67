/*
 * Resource and entity prerequisites, with value equality so that instances can serve as dictionary
 * keys.
 */
namespace SA.Shared.Logic.Parameters.GameParameters
{
	using System;
	using System.Linq;
	using Storable.UserLogic;

	/// <summary>
	/// "ресурсные" требования
	/// "предметные" требования
	/// </summary>
	public class PrerequisitesParams : EntityParams
	{
		/// <summary>
		/// Требования на ресурсы
		/// </summary>
		public Resources Resources { get; set; }

		/// <summary>
		/// Зависимости в виде предметов или технологий
		/// </summary>
		public Entity[] Entities { get; set; }

		public PrerequisitesParams()
		{
		}

		/// <summary>
		/// Requirement of one entity id at one level; Id must be non-null because Equals and
		/// GetHashCode call into it.
		/// </summary>
		public struct Entity
		{
			public string Id;
            public int Level;

			public override bool Equals(object obj)
			{
				return obj is Entity && Id.Equals(((Entity)obj).Id) && Level.Equals(((Entity)obj).Level);
			}

			public override int GetHashCode()
			{
				var hash = 13;
				hash = (hash * 7) + Id.GetHashCode();
				hash = (hash * 7) + Level.GetHashCode();

				return hash;
			}
		}

		/// <summary>
		/// Equal only when the base fields match, Resources match, and Entities are both null or
		/// hold equal entries in the same order.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!base.Equals(obj))
			{
				return false;
			}

			var pp = obj as PrerequisitesParams;

			if (pp == null)
			{
				return false;
			}

			return pp.Resources.Equals(Resources)
			       && ((Entities == null && pp.Entities == null)
			           || (Entities != null && pp.Entities != null && Entities.SequenceEqual(pp.Entities)));
		}

		/// <summary>
		/// Folds the base hash, Resources and each entry in order with multiplier 7, matching the
		/// order-sensitive Equals.
		/// </summary>
		public override int GetHashCode()
		{
			var hash = base.GetHashCode();
			hash = (hash * 7) + Resources.GetHashCode();

			if (Entities == null)
			{
				return hash;
			}

			foreach (Entity e in Entities)
			{
				hash = (hash * 7) + e.GetHashCode();
			}

			return hash;
		}
	}
}
