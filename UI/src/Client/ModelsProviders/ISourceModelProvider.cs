/*
 * Declares a paired Activate and Deactivate switch for a model provider.
 */
namespace Client.ModelsProviders
{
	public interface ISourceModelProvider
	{
		void Activate();
		void Deactivate();
	}
}
