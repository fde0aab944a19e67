/*
 * Base for client commanders: holds the protocol given at construction for subclasses and requires
 * each to implement Open.
 */
namespace SA.Shared.Protocol {
    public abstract class ClientCommanderBase {
        protected ClientCommanderBase(IProtocolProvider protocol) {
            _protocol = protocol;
        }

        protected IProtocolProvider Protocol {
            get { return _protocol; }
        }

        public abstract void Open();

        private readonly IProtocolProvider _protocol;
    }
}
