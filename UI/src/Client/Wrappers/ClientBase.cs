namespace Client.Wrappers
{
	using Client.Base;
	using Client.LogicContext;

	using SA.Shared.Logic.Modules.UserLogic;

	/// <summary>
	/// Represents a base for generic client logic wrappers.
	/// </summary>
	public abstract class ClientBase
	{
		/// <summary>
		/// Set only in Init, so it is null until Init runs.
		/// </summary>
		protected User User;

		/// <summary>
		/// Reads the global instance on every access and does not cache it.
		/// </summary>
		protected GameClientController GameClientController
		{
			get { return GameClient.Instance; }
		}

		protected Commander Commander
		{
			get { return this.GameClientController.Commander; }
		}

		protected ClientLogicContext LogicContext
		{
			get { return GameClient.Instance.LogicContext; }
		}

		public bool IsInited
		{
			get;
			private set;
		}

		/// <summary>
		/// Initializes the wrapper.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="newRegistration"></param>
		public virtual void Init(User user, bool newRegistration)
		{
			this.User = user;
			// Subclasses that override Init must call the base to set User and IsInited.
			this.IsInited = true;
		}

		/// <summary>
		/// Uninitializes the wrapper.
		/// </summary>
		public virtual void Uninit()
		{
		}

		/// <summary>
		/// Updates the wrapper.
		/// </summary>
		public virtual void Update()
		{
		}
	}
}
