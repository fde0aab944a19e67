/*
 * Holds a timeout that can only be set through the constructor.
 */
namespace Client.Base
{
    public struct ActionConfig
    {
        public ActionConfig(float timeout) : this()
        {
            Timeout = timeout;
        }

        public float Timeout { get; private set; }
    }
}
