using System;
using System.ServiceModel;
using Melvitia.CommService.Common;

namespace Melvitia.Turtle.Main.CommToService
{
    /// <summary>
    /// The one client of the communication service; its endpoint is the one that App.config names.
    /// After a communication failure the client is dropped and the next call opens a new one.
    /// </summary>
    public static class CommSerClientSingleton
    {
        #region Variables
        private static volatile CommServiceClient client;
        private static readonly object oLock = new object();
        #endregion

        #region Properties
        /// <summary>
        /// The open client; a faulted or closed one is replaced by a new one.
        /// </summary>
        public static CommServiceClient Client
        {
            get
            {
                CommServiceClient current = client;
                if (current == null || current.State == CommunicationState.Faulted || current.State == CommunicationState.Closed)
                {
                    lock (oLock)
                    {
                        current = client;
                        if (current == null || current.State == CommunicationState.Faulted || current.State == CommunicationState.Closed)
                        {
                            if (current != null)
                                current.Abort();
                            current = new CommServiceClient();
                            client = current;
                        }
                    }
                }
                return current;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Drops the client after a communication failure; the next call of Client connects again.
        /// </summary>
        public static void Disconnect()
        {
            lock (oLock)
            {
                if (client != null)
                {
                    try
                    {
                        if (client.State == CommunicationState.Opened)
                            client.Close();
                        else
                            client.Abort();
                    }
                    catch (Exception)
                    {
                        client.Abort();
                    }
                    client = null;
                }
            }
        }
        #endregion
    }
}
