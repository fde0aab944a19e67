/*
 * Starts a NetworkClient by retrying its connection until it succeeds, then waits for the
 * connected handling to finish. StartAsync runs the retry loop in the background. Its returned
 * task completes only after OnConnected has run OnConnectedAsync and released the semaphore, or it
 * fails after 30 seconds, or it is cancelled. The semaphore carries one "connected" signal from
 * the client's ConnectedEvent to the waiting start, and OnDisconnected clears it. Subclasses
 * extend the flow through OnConnectedAsync, OnStarted and OnDisconnected.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using SA.Common;
using SA.Logging;
using SA.Network;
using SA.Network.Common;


namespace SA.Client
{
    public abstract class NetworkClientManager : IDisposable
    {
        public event Action StartedEvent;

        protected readonly NetworkClient Client;
        /// <summary>
        /// Starts at zero with a maximum of one, so a wait succeeds only after OnConnected has
        /// released it.
        /// </summary>
        private readonly SemaphoreSlim _connectionSemaphore = new SemaphoreSlim( 0, 1 );


        protected NetworkClientManager( NetworkClient client )
        {
            if ( client == null )
            {
                throw new ArgumentNullException( nameof( client ) );
            }
            
            Client                  =  client;
            Client.ConnectedEvent   += OnConnected;
            Client.DisconnectedEvent += OnDisconnected;
        }
        
        public ConnectionStatus GetStatus()
        {
            return Client.ConnectionStatus;
        }

        public Task StartAsync( CancellationToken cancellationToken )
        {
            // Callers see the outcome of this completion source: cancelled, timed out or
            // completed.
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();

            TaskUtilities.SafeRunTask( async () =>
                                       {
                                           bool isLocked;
                                           try
                                           {
                                               // Each failed Connect is retried after
                                               // NetworkClient.ReconnectDelay, and failures whose
                                               // inner exception is a HandledException are retried
                                               // without logging.
                                               while ( !cancellationToken.IsCancellationRequested )
                                               {
                                                   try
                                                   {
                                                       await Client.Connect( cancellationToken );
                                                       break;
                                                   }
                                                   catch ( Exception ex )
                                                   {
                                                       if ( !( ex.InnerException is HandledException ) )
                                                       {
                                                           LoggerNetwork.Instance.WriteError( ex );
                                                       }
                                                   }

                                                   await Task.Delay( NetworkClient.ReconnectDelay, cancellationToken );
                                               }

                                               // Waits for the release that OnConnected makes after
                                               // OnConnectedAsync. A false result after 30 seconds
                                               // means the connection was made but the post-connect
                                               // handling did not finish in time.
                                               isLocked = await _connectionSemaphore.WaitAsync( TimeSpan.FromSeconds( 30 ), cancellationToken );
                                           }
                                           catch ( OperationCanceledException )
                                           {
                                               // Comes from the delay or the semaphore wait when
                                               // the token is cancelled. A cancellation inside
                                               // Connect is caught by the inner handler first and
                                               // then surfaces from the delay.
                                               tcs.TrySetCanceled();
                                               return;
                                           }
                                           
                                           // Checked again because the token can be cancelled
                                           // after the wait has returned.
                                           if ( cancellationToken.IsCancellationRequested )
                                               tcs.SetCanceled();
                                           else if ( !isLocked )
                                               tcs.SetException( new NetworkException( $"Start timed out for {Client.Name}" ) );
                                           else
                                               tcs.SetResult( null );
                                       } );
            return tcs.Task;
        }

        public Task Stop()
        {
            return Client.Disconnect();
        }
        
        private void OnConnected()
        {
            this.VoidAwait( async self =>
                            {
                                // The release follows OnConnectedAsync, so StartAsync cannot
                                // finish before the subclass setup has run; StartedEvent is raised
                                // after the release.
                                await self.OnConnectedAsync();
                                self._connectionSemaphore.Release();
                                self.OnStarted();
                            } );
        }

        protected virtual Task OnConnectedAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual void OnStarted()
        {
            StartedEvent?.Invoke();
        }

        protected virtual void OnDisconnected( bool isReconnecting )
        {
            // With a zero timeout this takes the count if one is present without blocking, so the
            // next StartAsync waits for a fresh connection.
            _connectionSemaphore.Wait( 0 );
        }

        protected virtual void Dispose( bool disposing )
        {
            if ( disposing )
            {
                // The wrapped client is disposed along with this manager.
                _connectionSemaphore.Dispose();
                Client.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose( true );

            GC.SuppressFinalize( this );
        }
    }
}
