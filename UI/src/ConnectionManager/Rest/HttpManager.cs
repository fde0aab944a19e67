/*
 * Post serializes the request on the caller's thread, then runs the send-and-retry loop on a pool
 * thread. Every outcome, success or failure, is enqueued as an Action into a concurrent queue, and
 * Update empties that queue on the main thread. The only exception is a serialization failure,
 * which is reported at once.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using SA.Master.Shared;
using SA.Shared.Logic.Commands.Results;
using UnityEngine;

namespace ConnectionManager.Rest
{
    /// <summary>
    /// REST calls to the backend (the master server). A request body goes out as LZ4 MessagePack
    /// with Content-Type application/messagepack, the reply comes back as a DataResult of the
    /// response type. Sending runs off the main thread; the callbacks run on the main thread, from
    /// Update. A call is tried up to the given number of times while the transport fails.
    /// </summary>
    public class HttpManager : MonoBehaviour
    {
        /// <summary>
        /// One client is shared by every instance and every call. Its 15-second timeout shows up as
        /// an exception and counts as a failed attempt.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        private readonly MessagePackConverterContainer _converters = new MessagePackConverterContainer();
        private readonly ConcurrentQueue<Action> _mainThreadActions = new ConcurrentQueue<Action>();

        public void Post<TResponse, TRequest>(string url, TRequest body, Action<TResponse> onComplete,
            Action<string> onError, int attempts)
        {
            byte[] payload;
            try
            {
                // If serialization throws, onError is called synchronously, on the caller's
                // thread, and nothing is sent.
                payload = _converters.GetConverter<TRequest>().ToBuffer(body);
            }
            catch (Exception e)
            {
                onError?.Invoke(e.Message);
                return;
            }

            var converter = _converters.GetConverter<DataResult<TResponse>>();
            Task.Run(async () =>
            {
                string error = null;
                // A value of zero or less for attempts still gives one try.
                for (var attempt = 0; attempt < Math.Max(1, attempts); attempt++)
                {
                    try
                    {
                        // A new content object is made for each attempt because the using block
                        // disposes it after each request.
                        using (var content = new ByteArrayContent(payload))
                        {
                            content.Headers.ContentType = new MediaTypeHeaderValue(Constants.ContentType);
                            using (var response = await Client.PostAsync(url, content).ConfigureAwait(false))
                            {
                                var bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                                if (!response.IsSuccessStatusCode)
                                {
                                    error = "HTTP " + (int)response.StatusCode + " " + response.ReasonPhrase;
                                    // A status below 500 ends the loop without retrying. A status
                                    // of 500 or above goes straight to the next attempt and skips
                                    // the delay.
                                    if ((int)response.StatusCode < 500)
                                    {
                                        break;
                                    }

                                    continue;
                                }

                                // A body that fails to parse throws here and is retried like a
                                // transport error. A result marked Failure is a final answer and
                                // is not retried.
                                var result = converter.FromBuffer(bytes);
                                if (result.Failure)
                                {
                                    var message = result.ToString();
                                    _mainThreadActions.Enqueue(() => onError?.Invoke(message));
                                }
                                else
                                {
                                    _mainThreadActions.Enqueue(() => onComplete?.Invoke(result.Data));
                                }

                                return;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        error = e.Message;
                    }

                    // The wait grows by one second per failure: 1 s, then 2 s, then 3 s. With
                    // attempts = 3 and every try throwing, onError comes after about 6 s of
                    // waiting plus the request times.
                    await Task.Delay(TimeSpan.FromSeconds(attempt + 1)).ConfigureAwait(false);
                }

                // error holds the message of the last failure only.
                _mainThreadActions.Enqueue(() => onError?.Invoke(error));
            });
        }

        /// <summary>
        /// Empties every queued callback each frame. Callbacks therefore run only while this
        /// behaviour is receiving Update calls.
        /// </summary>
        private void Update()
        {
            Action action;
            while (_mainThreadActions.TryDequeue(out action))
            {
                action();
            }
        }
    }
}
