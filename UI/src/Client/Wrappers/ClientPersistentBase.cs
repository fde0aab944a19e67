namespace Client.Wrappers
{
	/// <summary>
	/// Adds a Dispose entry point that calls the overridable OnDisposing hook.
	/// </summary>
	public class ClientPersistentBase : ClientBase
	{
		public void Dispose()
		{
			OnDisposing();
		}

		protected virtual void OnDisposing()
		{
		}
	}
}
