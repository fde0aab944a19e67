/*
 * Collects remote log records and posts them as a JSON array. Every Add queues a record and calls
 * Flush, and Flush does nothing until Init has run. After that each Flush moves the whole queue
 * into one request, so once Init is done each record usually goes out on its own. Sync guards the
 * queue and settings, and the POST runs on the thread pool after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace MelveLia.UnityLogClient
{
    /// <summary>
    /// The client's remote log: short typed records (type, command, value) sent as JSON to the log
    /// server that Init names. Records made before Init wait in a bounded buffer; sending runs off
    /// the main thread and a failed send is dropped.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// When the queue is full the oldest record is dropped to make room, so at most 200 records
        /// wait for Init.
        /// </summary>
        private const int MaxPending = 200;

        private static readonly object Sync = new object();
        private static readonly List<LogRecord> Pending = new List<LogRecord>();
        /// <summary>
        /// One client is shared by every send. A request that takes more than ten seconds fails,
        /// and its records are lost.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private static string _serverId;
        private static string _version;
        private static string _url;
        private static string _commit;
        private static bool _echoToConsole;
        private static bool _inited;
        private static string _userId = string.Empty;
        private static string _userName = string.Empty;

        private class LogRecord
        {
            public string ServerId;
            public string Version;
            public string Commit;
            public string UserId;
            public string UserName;
            public string Type;
            public string Cmd;
            public string Value;
            public DateTime Time;
        }

        /// <summary>
        /// Names the log server (a host or a full URL) and the build; sends what was logged before.
        /// </summary>
        public static void Init(string serverId, string version, bool echoToConsole, string url, string commit)
        {
            lock (Sync)
            {
                _serverId = serverId;
                _version = version;
                _echoToConsole = echoToConsole;
                _commit = commit;
                _url = string.IsNullOrEmpty(url) || url.Contains("://") ? url : "http://" + url + "/log";
                _inited = true;

                // Records queued before Init were built with a null server, version and commit, so
                // they get them now. Their user fields keep whatever they held when the record was
                // logged.
                foreach (var record in Pending)
                {
                    record.ServerId = _serverId;
                    record.Version = _version;
                    record.Commit = _commit;
                }
            }

            Flush();
        }

        public static void SetUserID(string userId, string userName)
        {
            lock (Sync)
            {
                _userId = userId ?? string.Empty;
                _userName = userName ?? string.Empty;
            }
        }

        public static void SendCustomLogMessage(string type, string cmd, string value)
        {
            Add(type, cmd, value);
        }

        public static void SendPaymentInfo(string productId)
        {
            Add("payment", "buy", productId);
        }

        public static void SendAdsOfferWall(string source, string data)
        {
            Add("ads", source, data);
        }

        private static void Add(string type, string cmd, string value)
        {
            lock (Sync)
            {
                if (Pending.Count >= MaxPending)
                {
                    Pending.RemoveAt(0);
                }

                Pending.Add(new LogRecord
                {
                    ServerId = _serverId,
                    Version = _version,
                    Commit = _commit,
                    UserId = _userId,
                    UserName = _userName,
                    Type = type,
                    Cmd = cmd,
                    Value = value,
                    Time = DateTime.UtcNow
                });

                if (_echoToConsole)
                {
                    uLogger.Log("[" + type + "] " + cmd + ": " + value, uLogLevel.Debug, "LogManager");
                }
            }

            Flush();
        }

        private static void Flush()
        {
            string url;
            List<LogRecord> records;
            lock (Sync)
            {
                if (!_inited || Pending.Count == 0)
                {
                    return;
                }

                url = _url;
                // The queue is copied and cleared under the lock, so each record is taken by
                // exactly one Flush even when Adds race.
                records = new List<LogRecord>(Pending);
                Pending.Clear();
            }

            // The snapshot has already been removed from the queue, so with no url these records
            // are gone.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            // Serialization runs on the calling thread; only the POST runs on the thread pool, and
            // nothing waits for it.
            var body = JsonConvert.SerializeObject(records);
            Task.Run(async () =>
            {
                try
                {
                    using (var content = new StringContent(body, Encoding.UTF8, "application/json"))
                    {
                        await Http.PostAsync(url, content).ConfigureAwait(false);
                    }
                }
                catch (Exception)
                {
                    // The remote log is best effort: a record that cannot be sent is dropped.
                }
            });
        }
    }
}
