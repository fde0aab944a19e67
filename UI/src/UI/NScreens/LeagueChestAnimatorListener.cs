/*
 * Relays an animator event to code: when the animation calls OnChestOpened, subscribers to
 * ChestOpened run.
 */
using System;
using UnityEngine;

namespace UI.NScreens {
	/// <summary>
	/// Слушатель событий аниматора
	/// </summary>
	public class LeagueChestAnimatorListener : MonoBehaviour {
		
		public event Action ChestOpened = () => { };

		public void OnChestOpened() {
			ChestOpened();
		}
	}
}
