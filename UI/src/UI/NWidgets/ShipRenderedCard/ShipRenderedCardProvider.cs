/*
 * Maps a ship id to its live and static render prefab names from the game parameters, and to a
 * size from a fixed table. Each Setup also records RelativeSizeDiff, which is the new size divided
 * by the previous one.
 */
namespace UI.NWidgets.ShipRenderedCard
{
	using System.Collections.Generic;
	using SA.Shared.Logic.Parameters.GameParameters;
	using UnityEngine;

	public class ShipRenderedCardProvider
	{
		public const float SizeMeasurement = 20f;

		private Dictionary<string, float> _sizeByShipId = new Dictionary<string, float>()
		{
			{"LightFighter", 1f},
			{"HeavyFighter", 1.4f},
			{"Cruiser", 3.5f},
			{"Battleship", 6.6f},
			{"Dreadnought", 7.2f},
			{"Bomber", 8.0f},
			{"Destroyer", 11.2f},
			{"DeathStar", 90.0f},
			{"LightTransport", 3.8f},
			{"HeavyTransport", 9.7f},
			{"Probe", 0.5f},

			{"RocketTower", 0.7f},
			{"LaserTower", 1.2f},
			{"GaussTower", 3.5f},
			{"IonTower", 5.8f},
			{"PlasmaTower", 12.2f},
		};

		public string ShipId { get; private set; }
		public string RtPrefabName { get; protected set; }
		public string StaticRtPrefabName { get; protected set; }
		public float Size { get; protected set; }
		public float RelativeSizeDiff { get; protected set; }
		protected bool IsInitialized { get; private set; }

		public void Setup(string shipId)
		{
			ShipId = shipId;
			OnSetup(shipId);
			IsInitialized = true;
		}

		/// <summary>
		/// IsInitialized is set only after OnSetup returns, so the first call yields 1. A later
		/// switch from LightFighter (1) to Cruiser (3.5) gives 3.5. An id missing from the table
		/// throws KeyNotFoundException.
		/// </summary>
		protected virtual void OnSetup(string shipId)
		{
			UnitParams unitParams = GameParams.Instance.GetUnitParams(shipId);
			RtPrefabName = unitParams.PrefabRt;
			StaticRtPrefabName = unitParams.PrefabStaticRt;
			float size = _sizeByShipId[shipId];
			RelativeSizeDiff = IsInitialized ? size / Size : 1f;
			Size = size;
		}
	}
}
