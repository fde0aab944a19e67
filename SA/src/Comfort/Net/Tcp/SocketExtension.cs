using System;
using System.Net.Sockets;
using System.Threading;

namespace Comfort.Net.Tcp
{
    public static class SocketExtension
    {
        /// <summary>
        /// Shuts down and closes while swallowing the errors an unconnected or already disposed
        /// socket raises; a null socket is ignored.
        /// </summary>
        public static void SafeClose(this Socket socket)
        {
            if (socket == null)
            {
                return;
            }
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (ObjectDisposedException)
            {
                // Ничего не делаем, если необработанное соединение уже disposed.
            }
            catch (ThreadAbortException)
            {
                // Thread aborts and out-of-memory are rethrown so shutdown never hides them.
                throw;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                // Сокет может быть не соединен (слишком ранний дисконнект), тогда его Shutdown вызывает Exception
            }

            // Close still runs when Shutdown failed, so the handle is released either way.
            try
            {
                socket.Close();
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (ObjectDisposedException)
            {
                // Необработанное соединение уже disposed.
            }
            catch (Exception)
            {
                // Сокет может быть не соединен (слишком ранний дисконнект), тогда его Close вызывает Exception
            }
        }
    }
}
