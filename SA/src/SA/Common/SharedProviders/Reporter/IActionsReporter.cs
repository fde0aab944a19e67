/*
 * Declares a recorder of user actions, with the enum naming their kinds. Actions arrive through
 * Report as a full ReportedUserAction, or through the Common and Major variants, which take only a
 * type, optionally with a description or an object to serialize. GetActions and GetSnapshot return
 * what has been recorded as text.
 */
namespace SA.Common.SharedProviders.Reporter
{
	public interface IActionsReporter
	{
		string GetActions();
		string GetSnapshot();
		void Report(ReportedUserAction action);
		void ReportCommon(ReportedUserActionType type);
		void ReportCommon(ReportedUserActionType type, string description);
		void ReportCommonSerialized(ReportedUserActionType type, object toSerialize, string prefix = "");
		void ReportMajor(ReportedUserActionType type);
		void ReportMajor(ReportedUserActionType type, string description);
	}

	public enum ReportedUserActionType
	{
		/// <summary>
		/// None is 0, so it is also the value of any field of this type that was never set.
		/// </summary>
		None,

		CommandEnqueue,
		CommandLocal,
		CommandRemote,
		CommandLocalResult,
		CommandRemoteResult,

		TimelineCompleted,
		TimelineUnsync,
		Report,
		Reconnect,
		ReconnectWithUnsync,
		Reload,
		ReloadSoft,

		ScreenOpen,
		DialogOpen,
		ButtonClicked,
		TaskFinished,
		EntityTapped,
		FlightTapped,
		Esc,
		LocalModeOpen,
		GlobalModeOpen,

		MasterConnect,
		MasterAuth,
		GameConnect,
		GameAuth,

		TutorialPassed,

		ApplicationPause,
		ApplicationResume,

		CommanderError,
		Exception,
		SelectMapItem,
	}
}
