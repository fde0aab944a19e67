using MessagePack;

namespace SA.Common.Versioning
{
	/// <summary>
	/// Registered with the generated resolver beside the sign-in models; nothing in the client
	/// reads or writes any member of it, so it carries none.
	/// </summary>
	[MessagePackObject]
	public class ClientSharedLogicUserData
	{
	}
}
