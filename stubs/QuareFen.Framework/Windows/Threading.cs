/*
 * Stand-in for the maker's cross-process data broadcaster (QuareFen.Windows.Threading): messages
 * travel over a local named pipe, so a message sent from another process reaches the listener.
 */
using System.IO.Pipes;

namespace QuareFen.Windows.Threading
{
    public sealed record Message(int Id);

    public interface ICrossProcessDataBroadcaster : IDisposable
    {
        event EventHandler<Message>? MessageReceived;
    }

    public interface ICrossProcessDataBroadcasterFactory
    {
        ICrossProcessDataBroadcaster CreateCrossProcessDataBroadcaster();
    }

    public class CrossProcessDataBroadcasterFactory : ICrossProcessDataBroadcasterFactory
    {
        public ICrossProcessDataBroadcaster CreateCrossProcessDataBroadcaster() => new CrossProcessDataBroadcaster();

        private sealed class CrossProcessDataBroadcaster : ICrossProcessDataBroadcaster
        {
            private const string PipeName = "QuareFen.CrossProcessData";
            private readonly CancellationTokenSource cancellation = new();
            private EventHandler<Message>? messageReceived;
            private Task? listening;

            /// <summary>
            /// Listening starts with the first handler.
            /// </summary>
            public event EventHandler<Message>? MessageReceived
            {
                add
                {
                    messageReceived += value;
                    listening ??= ListenAsync(cancellation.Token);
                }

                remove => messageReceived -= value;
            }

            private async Task ListenAsync(CancellationToken cancellationToken)
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        await using var server = new NamedPipeServerStream(PipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                        await server.WaitForConnectionAsync(cancellationToken);
                        using var reader = new StreamReader(server);
                        if (int.TryParse(await reader.ReadLineAsync(cancellationToken), out int id))
                        {
                            messageReceived?.Invoke(this, new Message(id));
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                }
            }

            public void Dispose() => cancellation.Cancel();
        }
    }
}
