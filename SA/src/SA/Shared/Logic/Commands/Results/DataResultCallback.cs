/*
 * Declares a void callback that receives a DataResult of T.
 */
namespace SA.Shared.Logic.Commands.Results
{
	public delegate void DataResultCallback<T>(DataResult<T> result);
}
