namespace Client.Wrappers.Battles
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using SA.Shared.Logic.Modules.World.GalaxyLogic;

	/// <summary>
	/// Represents a storage for all information about battles within planets.
	/// </summary>
	public class ClientBattlesStore : ClientBase
	{
		/// <summary>
		/// Holds at most one battle per planet, since RegisterBattle skips ids already present.
		/// </summary>
		public readonly List<BattleEntity> Battles = new List<BattleEntity>();

		public event Action<BattleEntity> Added;
		public event Action<BattleEntity> Removed;

		/// <summary>
		/// Registers the battle in the store.
		/// </summary>
		/// <param name="id">The planet identifier.</param>
		/// <param name="startTime">The battle start time.</param>
		public void RegisterBattle(PlanetId id, DateTime startTime)
		{
			// A repeat registration for the same planet keeps the first start time and raises no
			// event.
			if (this.Get(id) == null)
			{
				var battleEntity = new BattleEntity(id, startTime);
				this.Battles.Add(battleEntity);
				this.OnAdded(battleEntity);
			}
		}

		public override void Update()
		{
			base.Update();

			// Finished battles are gathered first, because removing from Battles while enumerating
			// it would throw.
			List<BattleEntity> finishedBattles = null;
			foreach (BattleEntity battle in this.Battles)
			{
				if (!battle.IsFinished())
				{
					continue;
				}

				if (finishedBattles == null)
				{
					finishedBattles = new List<BattleEntity>();
				}

				finishedBattles.Add(battle);
			}

			if (finishedBattles == null)
			{
				return;
			}

			foreach (BattleEntity finishedBattle in finishedBattles)
			{
				this.UnregisterBattle(finishedBattle);
			}
		}

		/// <summary>
		/// Returns the <see cref="BattleEntity"/> for specified planet ID.
		/// </summary>
		/// <param name="id">The planet ID.</param>
		/// <returns>The <see cref="BattleEntity"/>.</returns>
		public BattleEntity Get(PlanetId id)
		{
			// Linear scan that matches on PlanetId equality.
			return this.Battles.FirstOrDefault(x => x.Id.Equals(id));
		}

		/// <summary>
		/// Unregisters the battle.
		/// </summary>
		/// <param name="id">The entity.</param>
		public void UnregisterBattle(PlanetId id)
		{
			var entity = this.Get(id);
			this.UnregisterBattle(entity);
		}

		/// <summary>
		/// Unregisters the battle.
		/// </summary>
		/// <param name="battleEntity">The entity.</param>
		public void UnregisterBattle(BattleEntity battleEntity)
		{
			if (battleEntity != null)
			{
				this.Battles.Remove(battleEntity);
				this.OnRemoved(battleEntity);
			}
		}

		protected virtual void OnRemoved(BattleEntity battleEntity)
		{
			// Copied into a local before the null check so the check and the call use the same
			// delegate.
			Action<BattleEntity> handler = this.Removed;
			handler?.Invoke(battleEntity);
		}

		protected virtual void OnAdded(BattleEntity battleEntity)
		{
			Action<BattleEntity> handler = this.Added;
			handler?.Invoke(battleEntity);
		}
	}
}
