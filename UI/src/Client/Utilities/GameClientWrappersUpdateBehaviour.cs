/*
 * Drives the game client's per-tick logic from Unity's physics step. Create makes the host object,
 * and Init then binds it to one controller. After that, each FixedUpdate updates every client
 * decorator and then every persistent decorator. Next it runs the commander's fixed update. Last,
 * it updates the deferred client events, but only when that system and its queue exist. Until Init
 * succeeds, or while the controller has no user, FixedUpdate does nothing.
 */
namespace Client.Utilities
{
	using System;
	using Core;

	using ConnectionManager.Persistent.Common;
	using Client.Base;

	using Core.ErrorHandling;
	using MelveLia.UnityLogClient;
	using Wrappers;

	using UnityEngine;

	/// <summary>
	/// GameClientWrappersUpdateBehaviour class
	/// </summary>
	public sealed class GameClientWrappersUpdateBehaviour : ClientBehaviour
	{
		private const string GameObjectName = "-GameClient";
		private GameClientController _gameClientController;

		public static GameClientWrappersUpdateBehaviour Create()
		{
			return Create<GameClientWrappersUpdateBehaviour>(GameObjectName);
		}

		/// <summary>
		/// Инициализирует класс
		/// </summary>
		public void Init(GameClientController gameClientController)
		{
			if (gameClientController == null)
			{
				throw new ArgumentNullException("gameClientController");
			}

			// Init may succeed only once per instance, so a second call throws instead of
			// rebinding to another controller.
			if (this._gameClientController != null)
			{
				throw new GameUserNotifyingException(GameErrorType.ErrGameBehInit, "GameBehaviour already initialized", "GameBehaviour is already initialized");
			}
			this._gameClientController = gameClientController;

			// The controller's User must already be set, because its Power is read here for the
			// start-value log entry.
			LogManager.SendCustomLogMessage("User", "StartPowerValue", this._gameClientController.User.Power.ToString());
		}

		private void FixedUpdate()
		{
			// This guard lets FixedUpdate run harmlessly before Init or before a user is loaded.
			if (this._gameClientController == null || this._gameClientController.User == null)
			{
				return;
			}

			foreach (var wrapper in this._gameClientController.ClientDecorators)
			{
				wrapper.Update();
			}

			foreach (var wrapper in this._gameClientController.ClientDecoratorsPersistent)
			{
				wrapper.Update();
			}

			this._gameClientController.Commander.FixedUpdate();

			// The deferred events run after the commander in every tick, and only if the system
			// singleton and its queue are both present.
			var quatelorSystem = QUATELOR.QUATELORSystem.Instance;
			if (quatelorSystem == null)
			{
				return;
			}

			var deferredEvents = quatelorSystem.ClientDeferredEvents;
			if (deferredEvents == null)
			{
				return;
			}

			deferredEvents.Update();
		}

		public void Destroy()
		{
			Destroy(gameObject);
		}
	}
}
