/*
 * Base context that reads parameter text straight from the file system and installs the JSON
 * converter; subclasses supply logging and existence checks.
 */
namespace SA.ParamsManager {
    using System.IO;
    using Common.Misc;
    using Shared.Logic.Parameters;

    public abstract class BaseParamsLoaderContext : BaseParamsLoader.IContext {
        public abstract void Log(string message);
        public abstract bool Has(string path);

        protected BaseParamsLoaderContext() {
            JsonConverter = new CommonJsonConverter();
        }

        public virtual string Load(string path) {
            // File.ReadAllText throws if the path does not exist; subclasses may override this to
            // read from elsewhere.
            return File.ReadAllText(path);
        }

        public BaseParamsLoader.IConverter JsonConverter { get; private set; }
    }
}
