/*
 * Carries a scene's string data into loading and times the load. The clock starts when the object
 * is built, and OnSceneInited logs the seconds elapsed since then.
 */
using System;
using Core.ErrorHandling;

namespace Core.SceneLoader
{
    public class BaseSceneParameters
    {
        private readonly double _createdMs;
        private double _loadedMs;

        public BaseSceneParameters(string data)
        {
            StringData = data;
            // Ticks are 100 ns each, so dividing by 10000 gives milliseconds.
            _createdMs = DateTime.Now.Ticks/10000.0;
        }

        public string StringData { get; protected set; }

        public virtual void OnSceneInited()
        {
            _loadedMs = DateTime.Now.Ticks/10000.0;
            // Example: created at 1000 ms and inited at 3500 ms logs 2.5 seconds.
            uLogger.Log("Scene with loader " + GetType() + " has been loaded in " + (_loadedMs - _createdMs)/1000.0 +
                        " seconds.", uLogLevel.Info, "Loader");
        }

        public static BaseSceneParameters Empty
        {
            // Builds a new instance on each read, so its timer starts when Empty is accessed.
            get { return new BaseSceneParameters(null); }
        }
    }
}
