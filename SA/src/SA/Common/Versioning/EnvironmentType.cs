/*
 * Lists three environments; with implicit values, Dev is 0, Pre is 1 and Prod is 2.
 */
namespace SA.Common.Versioning
{
	public enum EnvironmentType
	{
		Dev,
		Pre,
		Prod
	}
}
