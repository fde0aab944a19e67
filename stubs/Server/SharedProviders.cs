// Stand-in for the game's servers: the host services that the shared code asks for through
// SharedTime, SharedLogs and SharedJson, set up as the client sets up its own (StartSceneManager):
// UTC time, logs to the console, and Json.NET with the same type-name handling as the client's
// ClientSharedJson, so both sides read the params files alike.
using System;
using Newtonsoft.Json;
using SA.Common.Logs;
using SA.Common.SharedProviders;

namespace StandInServer
{
    public sealed partial class Host
    {
        partial void InitShared()
        {
            SharedTime.Instance.Init(new SharedTimeProviderBase());
            SharedLogs.Instance.Init(new ServerSharedLog());
            SharedJson.SetConverter(new ServerSharedJson());
        }
    }

    public sealed class ServerSharedLog : ISharedLogOutput
    {
        public bool IsDebugEnabled() => false;
        public bool IsInfoEnabled() => true;
        public bool IsWarningEnabled() => true;
        public bool IsErrorEnabled() => true;

        public void Log(string message) => StandInServer.Log.Write("shared", message);
        public void Log(string message, string source) => StandInServer.Log.Write("shared", source + ": " + message);
        public void LogInfo(string message) => Log(message);
        public void LogInfo(string message, string source) => Log(message, source);
        public void LogWarning(string message) => Log("warning: " + message);
        public void LogWarning(string message, string source) => Log("warning: " + message, source);
        public void LogError(string message) => Log("error: " + message);
        public void LogError(string message, string source) => Log("error: " + message, source);
        public void LogException(Exception exception) => Log("error: " + exception);
    }

    public sealed class ServerSharedJson : SharedJson.IJson
    {
        public string Serialize<T>(T instance) => Serialize(instance, true);

        public string Serialize<T>(T instance, bool indent) => Write(instance, indent, TypeNameHandling.Auto);

        public string SerializeWithTypes<T>(T instance) => SerializeWithTypes(instance, false);

        public string SerializeWithTypes<T>(T instance, bool indent) => Write(instance, indent, TypeNameHandling.All);

        public T Deserialize<T>(string contents) => (T)Deserialize(contents, typeof(T));

        public object Deserialize(string contents, Type type)
        {
            return JsonConvert.DeserializeObject(contents, type, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All });
        }

        private static string Write<T>(T instance, bool indent, TypeNameHandling typeNameHandling)
        {
            return JsonConvert.SerializeObject(instance, indent ? Formatting.Indented : Formatting.None,
                new JsonSerializerSettings { TypeNameHandling = typeNameHandling });
        }
    }
}
