namespace Client.Utilities
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using Core;
	using Core.ErrorHandling;
	using ConnectionManager.Persistent.Common;
	using UnityEngine;

	/// <summary>
	/// GameClientHelperBehaviour
	/// </summary>
	public class GameClientHelperBehaviour : ClientBehaviour
	{
		/// <summary>
		/// Pool keyed by exact float delay, so each distinct delay value keeps one cached
		/// WaitForSeconds for the life of the object.
		/// </summary>
		private readonly Dictionary<float, WaitForSeconds> _waitForSecondsPool = new Dictionary<float, WaitForSeconds>();

		/// <summary>
		/// Начинает выполнение действия с задержкой
		/// </summary>
		/// <param name="delaySeconds">Задержка перед выполнением в секундах</param>
		/// <param name="action">Действие</param>
		/// <returns></returns>
		public Coroutine StartDelayedAction(int delaySeconds, Action action)
		{
			return this.StartCoroutine(this.DelayedAction(delaySeconds, action));
		}

		/// <summary>
		/// Начинает выполнение действия с задержкой
		/// </summary>
		/// <param name="delay">Задержка перед выполнением</param>
		/// <param name="action">Действие</param>
		/// <returns></returns>
		public Coroutine StartDelayedAction(TimeSpan delay, Action action)
		{
			// Fractional seconds survive here, e.g. 1500 ms becomes a 1.5 s wait.
			return this.StartCoroutine(this.DelayedAction((float)delay.TotalSeconds, action));
		}

		private IEnumerator DelayedAction(float delaySeconds, Action action)
		{
			// Waits in scaled game time, so a time scale of zero holds the action back.
			yield return this.GetWaitForSeconds(delaySeconds);
			action();
		}

		/// <summary>
		/// Получить корутину ожидания в течение определенного промежутка времени
		/// </summary>
		/// <param name="seconds">seconds</param>
		/// <returns></returns>
		public WaitForSeconds GetWaitForSeconds(float seconds)
		{
			WaitForSeconds wfs;
			if (!this._waitForSecondsPool.TryGetValue(seconds, out wfs))
			{
				wfs = new WaitForSeconds(seconds);
				this._waitForSecondsPool.Add(seconds, wfs);
			}

			return wfs;
		}

		public static GameClientHelperBehaviour Create()
		{
			return Create<GameClientHelperBehaviour>("-GameClientHelper");
		}

		/// <summary>
		/// Задает таймаут ожидания подтверждения тайм-лайна
		/// </summary>
		/// <param name="action">Действие, которое необходимо выполнить по таймауту</param>
		public static void SetTimelineConfirmationTimeout(Action action)
		{
			if (MainApplication.Instance != null && MainApplication.Instance.ApplicationSettings != null)
			{
				SetTimeout(action, MainApplication.Instance.ApplicationSettings.TimelineConfirmationTimeoutS);
			}
		}

		/// <summary>
		/// Задает таймаут
		/// </summary>
		/// <param name="action">Действие, которое необходимо выполнить по таймауту</param>
		/// <param name="timeoutS">Таймаут в секундах</param>
		public static void SetTimeout(Action action, int timeoutS)
		{
			GameClient.Instance.HelperBehaviour.StartDelayedAction(timeoutS, action);
		}

		/// <summary>
		/// Останавливает все корутины и отменяет все таймауты
		/// </summary>
		public static void ClearAllDelayedActions()
		{
			GameClient.Instance.HelperBehaviour.StopAllCoroutines();
		}

		public void Destroy()
		{
			Destroy(this.gameObject);
		}
	}
}
