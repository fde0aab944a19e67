/// <summary>
/// Groups string constants for app, project, key, sender, client, database and storage identifiers;
/// being const, their values are compiled into each referencing assembly.
/// </summary>
public static class GPGSIds {
	public const string google_app_id = "YOUR_GOOGLE_APP_ID";
	public const string project_id = "YOUR_PROJECT_ID";
	public const string google_api_key = "YOUR_GOOGLE_API_KEY";
	public const string gcm_defaultSenderId = "YOUR_SENDER_ID";
	/// <summary>
	/// Holds the same string as google_api_key.
	/// </summary>
	public const string google_crash_reporting_api_key = "YOUR_GOOGLE_API_KEY";
	public const string default_web_client_id = "YOUR_WEB_CLIENT_ID.apps.googleusercontent.com";
	public const string firebase_database_url = "https://YOUR_PROJECT_ID.firebaseio.com";
	public const string google_storage_bucket = "YOUR_PROJECT_ID.appspot.com";
}
