/*
 * Carries one-line text messages over a local named pipe. The server is a lazily created
 * singleton; after Start, its background thread repeatedly opens a single-instance inbound pipe,
 * waits for a client, reads one line and raises NewMutexMessageEvent on that thread. Failures are
 * logged and the loop opens a new pipe. Stop clears the flag that ends the loop. The client
 * connects, writes one line and disposes the pipe, which ends the server's read.
 */
using Melvitia.Exceptions;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Managers;
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace Melvitia.Turtle.Main.Helpers
{
	public class Mutex_NamedPipe_Sync_Server
	{
		private static readonly Lazy<Mutex_NamedPipe_Sync_Server> _instance = new Lazy<Mutex_NamedPipe_Sync_Server>
							  (() => new Mutex_NamedPipe_Sync_Server());

		public delegate void MutexMessageEventHandler(object sender, MutexMessageEventHandlerEventArgs e);

		public static Mutex_NamedPipe_Sync_Server Instance
		{
			get
			{
				return _instance.Value;
			}
		}

		public event MutexMessageEventHandler NewMutexMessageEvent;
		private static Thread server;
		private static bool isRunning;

		private Mutex_NamedPipe_Sync_Server()
		{
			isRunning = false;
			server = new Thread(DoWork);
			server.Name = "NamedPipeServerForMutexCommThread";
			server.IsBackground = true;
		}

		private void DoWork(object obj)
		{
			while (isRunning)
			{
				try
				{
					using (NamedPipeServerStream pipeServer = new NamedPipeServerStream("NamedPipeServerForMutexComm", PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
					{
						//Wait for client to connect.
						IAsyncResult result = pipeServer.BeginWaitForConnection(null, null);
						// Polling the wait handle every 200 ms lets Stop end the wait within about
						// that time, even when no client ever connects.
						while (isRunning && !result.AsyncWaitHandle.WaitOne(200)) { }
						if (!isRunning) { break; }
						pipeServer.EndWaitForConnection(result);

						//Read message from client.
						using (StreamReader sr = new StreamReader(pipeServer))
						{
							// Read the request from the client.

							string message = sr.ReadLine();
							// A client that closes without writing yields null, and an empty line
							// yields an empty string; neither raises the event. Handlers run on
							// the pipe thread.
							if (!string.IsNullOrEmpty(message)) { NewMutexMessageEvent?.Invoke(this, new MutexMessageEventHandlerEventArgs(message)); }
						}
					}
				}
				catch (Exception exc)
				{
					ExcExplorer excExplorer = new ExcExplorer(exc);
					FileLog.Instance.Append(LogTypeEnum.Error, Resources.StrLocal.FixMainLoggingErrorStartMutexServer + excExplorer.FullDebug);
				}
			}
		}

		internal void Start()
		{
			isRunning = true;
			// A Thread can be started only once, so a second Start throws, and after Stop the
			// server cannot be started again.
			server.Start();
		}

		internal void Stop()
		{
			isRunning = false;
		}
	}

	public class MutexMessageEventHandlerEventArgs
	{
		public string Message { get; set; }

		public MutexMessageEventHandlerEventArgs(string message)
		{
			Message = message;
		}
	}

	public static class Mutex_NamedPipe_Sync_Client
	{
		internal static void SendString(string message)
		{
			using (NamedPipeClientStream pipeServer = new NamedPipeClientStream(".", "NamedPipeServerForMutexComm", PipeDirection.Out))
			{
				// Connect without a timeout blocks until a server pipe is available; its
				// exceptions are not caught here and reach the caller.
				pipeServer.Connect();

				try
				{
					using (StreamWriter sw = new StreamWriter(pipeServer))
					{
						sw.AutoFlush = true;

						sw.WriteLine(message);
					}
				}
				catch (Exception exc)
				{
					ExcExplorer excExplorer = new ExcExplorer(exc);
					FileLog.Instance.Append(LogTypeEnum.Error, Resources.StrLocal.FixMainLoggingErrorSendMutexMessage + excExplorer.FullDebug);
				}
			}
		}
	}
}
