namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
    /// <summary>
    /// Makes commands and adds their parameters.
    /// </summary>
    public interface ICommandProvider
    {
        /// <summary>
        /// A command running the function over the connection.
        /// </summary>
        ISapCommand GetCommand(string functionName, SapConnection connection);

        /// <summary>
        /// Adds an input value to the command.
        /// </summary>
        void AddParameter(ISapCommand command, string name, object value);
    }
}
