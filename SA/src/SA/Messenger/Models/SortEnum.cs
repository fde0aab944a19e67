/*
 * Lists sort directions with explicit values; None is 0, which is the default of an unset field.
 */
namespace SA.Messenger.Models
{
	public enum SortEnum
	{
		None = 0,
		Ascending = 1,
		Descending = 2
	}
}
