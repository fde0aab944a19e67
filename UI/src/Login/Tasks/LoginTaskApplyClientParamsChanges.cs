/*
 * Copies the three logging flags from the client game params singleton into a new log settings
 * object and gives it to uLogger, all inside Enter, which then succeeds.
 */
using Core;
using Core.SceneLoader.TaskManager;

namespace Login.Tasks
{
	public class LoginTaskApplyClientParamsChanges : BaseTaskWithResult
	{
		#region Core implementation

		public override void Enter()
		{
			base.Enter();

			var clientParams = SA.Shared.Client.ClientGameParams.Instance;

			uLogger.SetSettings(new CustomLogSettings()
			{
				WarnsAndErrsOnly = clientParams.LogsWarnsErrsOnly,
				OutputToUnityConsole = clientParams.LogsToStandardOutput,
				WriteToFile = clientParams.LogsToFile
			});

			Result = TaskExecuteResultType.Succeded;
		}

		#endregion

		public class CustomLogSettings : ILogSettings
		{
			public bool WarnsAndErrsOnly { get; set; }

			/// <summary>
			/// With WarnsAndErrsOnly set, only levels 2 and above pass: level 1 is rejected and
			/// levels 2 and 3 are accepted. Otherwise every level passes.
			/// </summary>
			public bool CanSend(int level)
			{
				if (WarnsAndErrsOnly)
				{
					return level >= 2;
				}

				return true;
			}

			/// <summary>
			/// Applies the same rule as the level-only overload; the type argument is not
			/// consulted.
			/// </summary>
			public bool CanSend(object type, int level)
			{
				if (WarnsAndErrsOnly)
				{
					return level >= 2;
				}

				return true;
			}

			public bool OutputToUnityConsole { get; set; }
			public bool WriteToFile { get; set; }
		}
	}
}
