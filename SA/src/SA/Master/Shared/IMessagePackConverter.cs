/*
 * Declares a two-way converter, where FromBuffer reads a byte buffer into an object and ToBuffer
 * writes an object into bytes.
 */
namespace SA.Master.Shared
{
	public interface IMessagePackConverter
	{
		object FromBuffer(byte[] buffer);
		byte[] ToBuffer(object data);
	}
}
