/*
 * Game error codes, each set explicitly and grouped by leading digit: 0 and 10 for base and
 * unknown, 2xx for system crashes and quits, 3xx for runtime, command, sync, in-app, task and
 * timeout errors, 4xx for scene and lifecycle, 500 for messenger, 700 for UI, 8xx for logging,
 * then 8888 and 9999 on their own.
 */
namespace Core.ErrorHandling
{
    public enum GameErrorType
    {
        /// <summary>
        /// Because every value is explicit, reordering members keeps each code, and a new member
        /// needs a number that is not already taken.
        /// </summary>
        BaseError               = 0,
        Unknown                 = 10,
        Sys_CrashReport         = 200,
        Sys_UnhandledCrash      = 201,
        Sys_UnexpectedQuit      = 202,
        Excp                    = 300,
        LogError                = 301,
        LclCmdErr               = 302,
        ExtCmdErr               = 303,
        CommanderErr            = 304,
        TimelineUnsync          = 305,
        QuestUnsync             = 306,
        ParamsNull              = 307,
        ArgNull                 = 308,
        FlightsUnsync           = 309,
        TutorialErr             = 310,
        ReportStoreErr          = 311,
        MessagessStoreErr       = 312,
        ParticleSystemErr       = 313,
        ReloadErr               = 314,
        TaskFailedErr           = 315,
        LoginErr                = 316,
        LibErr                  = 317,
        GameClientErr           = 318,
        SceneErr                = 319,
        MasterLogin             = 320,
        InAppErr                = 321,
        InAppInitErr            = 322,
        InAppUpdateErr          = 323,
        /// <summary>
        /// The numbering jumps from 323 to 333 here, so codes 324 to 332 are not used.
        /// </summary>
        InAppFailed             = 333,
        InAppInternalErr        = 334,
        ReportDuplicate         = 335,
        ReportNull              = 336,
        EventDelegateErr        = 337,
        SafeEventDelegateErr    = 338,
        AppsFlyerErr            = 339,
        OptionalTaskFailed      = 340,
        HelpshiftErr            = 341,
        /// <summary>
        /// Timeouts begin a new run at 350, after the 3xx errors that end at 341.
        /// </summary>
        TaskTimeout             = 350,
        TimeoutProtocol         = 351,
        UnknownSceneName        = 400,
        ErrInit                 = 401,
        ErrUninit               = 402,
        ErrGameBehInit          = 403,
        /// <summary>
        /// The lifecycle codes skip 404 and 405.
        /// </summary>
        ErrActivate             = 406,
        ErrDeactivate           = 407,
        MessengerErr            = 500,
        UIErr                   = 700,
        ErrLog                  = 800,
        ErrLogMapLabels         = 801,
        /// <summary>
        /// This is a separate enum from ConnectionErrorType, whose ServerMaintenance is 3003, so
        /// the two cannot be matched by number.
        /// </summary>
        ServerMaintenance       = 8888,
        TestVeryLongError       = 9999,
    }
}
