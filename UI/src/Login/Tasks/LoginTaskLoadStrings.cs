/*
 * Loads the common localization strings, then sets up the profanity filter from the embedded
 * offensive-words list, then loads the system strings. A missing common strings file or words file
 * fails the task before the later steps run.
 */
using Core;
using Core.ErrorHandling;
using Core.Resources.Dynamic;
using Core.SceneLoader.TaskManager;
using static Core.Utilities.Other.ProfanityFilter;
using QUATELOR.Localization;
using SA.Common.SharedProviders;
using System;
using UnityEngine;
using Core.Utilities.Other;

namespace Login.Tasks
{
	public class LoginTaskLoadStrings : BaseTaskWithResult
	{
		#region Core implementation

		public override void Enter()
		{
			base.Enter();
			var commonStringsFile = MainResources.GetResourceDirectStatic(NLocaleSystem.GetCommonLocalizationFilePath()) as TextAsset;
			if (commonStringsFile == null)
			{
				Result = TaskExecuteResultType.Failed;
				return;
			}

			var commonStrings = SharedJson.Deserialize<NStringsCollection>(commonStringsFile.text);
			NLocaleSystem.SetCommonCollection(commonStrings);

			var foulWordsFile = MainResources.GetResourceDirectStatic("EmbeddedSettings/OffensiveWords") as TextAsset;
			if (foulWordsFile == null)
			{
				Result = TaskExecuteResultType.Failed;
				return;
			}

			var filterConfig = new FilterConfig();
			// Splitting on both CR and LF and removing empty entries handles either line ending,
			// so "a\r\nb" yields two words.
			filterConfig.BadWords = foulWordsFile.text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

			// The replacement text depends only on whether the current language is ru.
			filterConfig.ReplaceString = NLocaleSystem.Lang == "ru"
				? "*кх...пщщ*"
				: "*khh...khh*";

			ProfanityFilter.Instance.Init(filterConfig);

			UpdateSystemStrings();

			Result = TaskExecuteResultType.Succeded;
		}

		#endregion

		private void UpdateSystemStrings()
		{
			// Uses the typed resource overload and stores the deserialized collection as the
			// system collection.
			var systemStringsFile = MainResources.GetResourceDirectStatic<TextAsset>(NLocaleSystem.GetSystemLocalizationFilePath());
			
			var systemStrings = SharedJson.Deserialize<NStringsCollection>(systemStringsFile.text);
			NLocaleSystem.SetSystemCollection(systemStrings);
		}
	}
}
