namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// Событие регистрации аккаунта
    /// </summary>
    public class Registration : Abstract.GameEvent
    {
        /// <summary>
        /// This event adds no fields, so its type name is the only payload beyond what the base
        /// class provides.
        /// </summary>
        public Registration()
        {
        }

        /// <inheritdoc />
        public override string type => "registration";
    }
}
