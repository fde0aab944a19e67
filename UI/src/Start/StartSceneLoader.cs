/*
 * Builds the start scene's task list on top of the base loader's tasks. When available storage is
 * under 100 MB, it logs the figure and shows a low-disk-space error dialog that quits the
 * application outside the editor. In that case it returns only the base tasks. Otherwise it
 * appends configuration, network, manifest and resource loading, followed by ad ID, analytics,
 * tracking and push-notification setup, in that order.
 */
using System.Collections.Generic;
using Core;
using Core.SceneLoader;
using Core.SceneLoader.TaskManager;
using Login.Tasks;
using SA.Initialization.Tasks;
using SA.Resources;
using UI.NDialogs.DialogError;
using UnityEngine;

namespace Start
{
	public class StartSceneLoader : BaseSceneLoader
	{
		public StartSceneLoader(PreloaderManager.SwitchSceneType switchType) : base(switchType)
		{
		}

		public override string SceneName
		{
			// The start scene is not loaded by name, and reading this property throws
			// NotSupportedException.
			get { throw new System.NotSupportedException(); }
		}

		public override List<BaseTask> GetTasksForInit(BaseSceneParameters parameters)
		{
			List<BaseTask> taskList = base.GetTasksForInit(parameters);

			StorageUtil.GetAvailableStorageMB();
			if (StorageUtil.GetAvailableStorageMB() < 100)
			{
				MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("Error", "AvailableStorageMB",
					StorageUtil.GetAvailableStorageMB() + " MB");

				MainApplication.Instance.DialogManager.Show(QUATELOR.Deprecated.Dialogs.QUATELORDialogType.Error, new ErrorDialogParameters(
					QUATELOR.Localization.NLocaleSystem.GetString("error_low_disk_space_title"),
					QUATELOR.Localization.NLocaleSystem.GetString("error_low_disk_space_message"),
					QUATELOR.Localization.NLocaleSystem.GetString("basescreen_settings_button_exit")), result => {
							if (!Application.isEditor)
							{
								Application.Quit();
							}

							return;
						});
				return taskList;
			}
			// tasks

			taskList.Add(new InitConfigTask());

			taskList.Add(new InitNetworkTask());

			LoadManifestTask loadManifest = new LoadManifestTask();
			taskList.Add(loadManifest);

			// Uninit runs immediately while the list is built, before any task executes, so
			// existing resource storage is torn down before InitResourcesTask runs.
			if (ResourceStorage.Instance != null)
			{
				ResourceStorage.Instance.Uninit();
			}

			// InitResourcesTask is given the manifest task instance added above and is queued
			// after it.
			taskList.Add(new InitResourcesTask(loadManifest));
			taskList.Add(new LoginTaskInitializeAdsId());
			taskList.Add(new LoginTaskInitializeAnalytics());
			taskList.Add(new LoginTaskInitializeAppsFlyer());

			// Push should init last because of push handler
			taskList.Add(new LoginTaskInitializePushNotifications());

			return taskList;
		}
	}
}
