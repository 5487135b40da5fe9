using SAP.Middleware.Connector;
using Prirenor.Injection.Attributes;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
	/// <summary>
	/// Command Provider
	/// </summary>
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Transient)]
	internal class CommandProvider : ICommandProvider
	{

		/// <summary>
		/// Returns SAP Command
		/// </summary>
		/// <param name="functionName"></param>
		/// <param name="connection"></param>
		/// <returns></returns>
		public ISapCommand GetCommand(string functionName, SapConnection connection)
		{
			// The connection is not opened here; callers open it through the connection provider.
			return new SapCommand(functionName, connection);
		}

		/// <summary>
		/// Add Parameter To SAP command
		/// </summary>
		/// <param name="command"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public void AddParameter(ISapCommand command, string name, object value)
		{
			command.Parameters.Add(name, value);
		}

	}
}
