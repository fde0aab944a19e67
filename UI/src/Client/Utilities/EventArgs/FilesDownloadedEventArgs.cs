/*
 * Event payload that carries the array of downloaded parameter transfer infos, stored by the
 * constructor and exposed without a public setter.
 */
namespace Client.Utilities.EventArgs
{
	using System;

	/// <summary>
	/// FilesDownloadedEventArgs
	/// </summary>
	public class FilesDownloadedEventArgs : System.EventArgs
	{
		public FilesDownloadedEventArgs(SA.Shared.Logic.Transferable.Params.DownloadableParamsTransferInfo[] files)
		{
			this.Files = files;
		}

		public SA.Shared.Logic.Transferable.Params.DownloadableParamsTransferInfo[] Files { get; private set; }
	}
}
