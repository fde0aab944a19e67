/*
 * Fetches the resource manifest text as a StringBuilder. For the Local and Delayed loader types no
 * request is made and Manifest is empty at once. Otherwise a GET request named "manifest" runs,
 * and its handlers fill Manifest or show a connection notification. Result is set to Succeded on
 * entry, while the request outcome is written to the separate public field result.
 */
using System.Text;
using Core;
using Core.SceneLoader.TaskManager;
using SA.Configuration;
using SA.Network;
using SA.Resources;
using SA.Server;
using UnityEngine;

namespace SA.Initialization.Tasks
{
	public class LoadManifestTask : BaseBackgroundTaskWithResult
	{
		private HttpRequest _request;

		public StringBuilder Manifest { get; private set; }


		public override void Enter()
		{
			base.Enter();
			Result = TaskExecuteResultType.Succeded;
			if (Config.Instance.ResourceLoaderType == ResourceLoaderType.Local || Config.Instance.ResourceLoaderType == ResourceLoaderType.Delayed)
			{
				Manifest = new StringBuilder(string.Empty);
			}
			else
			{
				_request = new HttpRequest(UrlType.Manifest, "manifest", "GET");
				_request.PrintLoadedData = false;
				_request.Complete += RequestOnComplete;
				_request.Error += RequestOnError;
				_request.Start();
			}
		}

		private void RequestOnError(HttpRequest task)
		{
			MainApplication.Instance.NotificationSystem.ShowNotification(
				QUATELOR.Notifications.NotificationType.ConnectionProblem, true);
			// Both handlers detach both events, so the request's callbacks reach this task only
			// once.
			task.Complete -= RequestOnComplete;
			task.Error -= RequestOnError;
			result = TaskExecuteResultType.Failed;
		}

		private void RequestOnComplete(HttpRequest task)
		{
			Debug.Log("manifest recieved ");
			Manifest = new StringBuilder(_request.ResponseBody);
			task.Complete -= RequestOnComplete;
			task.Error -= RequestOnError;
			result = TaskExecuteResultType.Succeded;
		}
		public TaskExecuteResultType result;		
	}
}
