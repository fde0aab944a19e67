/*
 * Client time provider that adds nothing to SharedTimeProviderBase, so all time behaviour comes
 * from the base class.
 */
namespace Client.SharedProviders
{
	using SA.Common.SharedProviders;

	public sealed class ClientSharedTime: SharedTimeProviderBase
	{}
}
