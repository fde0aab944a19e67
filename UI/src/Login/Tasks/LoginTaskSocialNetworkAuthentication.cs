/*
 * Initializes and auto-authenticates each registered social network in turn through a chain of
 * callbacks. ProcessNext starts Init on the network at _nextNetworkIndex. A failed init skips to
 * the next network, a successful one starts AutoAuthenticate, and that callback advances the index
 * whatever its outcome. The task succeeds once the index passes the last network. For example,
 * with networks A and B, where A fails init and B authenticates, the index goes 0, 1, 2 and the
 * task succeeds.
 */
using System.Collections.Generic;
using Core;
using Core.SceneLoader.TaskManager;
using Core.SocialNetworks;
using UnityEngine;

namespace Login.Tasks
{
	public class LoginTaskSocialNetworkAuthentication : BaseTaskWithResult
	{
		private List<ISocialNetwork> _networks;
		private int _nextNetworkIndex;

		public override void Enter()
		{
			base.Enter();

			var app = MainApplication.Instance;
			var socialNetworksSystem = app.MainSocialNetworks;
			
			_networks = socialNetworksSystem.GetNetworks();
			if(UnityEngine.Application.isEditor)
			{
				// In the editor the index starts past the end, so ProcessNext succeeds at once and
				// no network is touched.
				_nextNetworkIndex = _networks.Count + 1;
			}

			ProcessNext();
		}


		protected override float ExecutionTimeout
		{
			// Overrides the base timeout with 120 to leave room for the chained network callbacks.
			get { return 120; }
		}


		private void OnNetworkInited(bool result)
		{
			if (!result)
			{
				_nextNetworkIndex++;
				ProcessNext();
				return;
			}

			if (_nextNetworkIndex < _networks.Count)
			{
				_networks[_nextNetworkIndex].AutoAuthenticate(OnNetworkAuthenticated);
			}
			else
			{
				Result = TaskExecuteResultType.Succeded;
			}
		}

		private void OnNetworkAuthenticated(bool result)
		{
			_nextNetworkIndex++;
			ProcessNext();
		}

		private void ProcessNext()
		{
			if (_nextNetworkIndex >= _networks.Count)
			{
				Result = TaskExecuteResultType.Succeded;
				return;
			}
			
			Debug.LogWarning("LoginTaskSocialNetworkAuthentication : " + _networks[_nextNetworkIndex].Type);

			var app = MainApplication.Instance;
			GameSettings.ApplicationSettings.SocialNetworksConfig socialNetworks = app.ApplicationSettings.SocialNetworks;
			_networks[_nextNetworkIndex].Init(socialNetworks.DebugMode, OnNetworkInited);
		}
	}
}
