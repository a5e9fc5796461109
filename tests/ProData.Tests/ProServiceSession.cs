using System;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.SCS900.Data.ProData;
using ProDataIPC;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProData.Tests
{
    /// <summary>   Runs calls of P3EngVcAPI against ProService's stand-in loop with a test's own answer. </summary>
    internal static class ProServiceSession
    {
        /// <summary>   Runs action while the stand-in answers every command with answer. </summary>
        public static void WithProService(Func<byte[], byte[]> answer, Action action)
        {
            using (CancellationTokenSource stop = new CancellationTokenSource())
            {
                Task loop = Task.Run(() => ProService.Program.Serve(answer, stop.Token));
                try
                {
                    action();
                }
                finally
                {
                    stop.Cancel();
                    loop.Wait();
                }
            }
        }

        /// <summary>   Runs calls between P3EngVcAPI.Init() and Destroy(); the stand-in answers Initialize and Exit
        ///             as it always does, and every other command with answer. </summary>
        public static T Call<T>(Func<byte[], byte[]> answer, Func<T> calls)
        {
            T result = default(T);
            WithProService(request =>
            {
                int command = BitConverter.ToInt32(request, 0);
                bool connection = command == (int)IPCCommand.Command.Initialize || command == (int)IPCCommand.Command.Exit;
                return connection ? ProService.Program.Answer(request, 1) : answer(request);
            }, () =>
            {
                P3EngVcAPI.Init();
                result = calls();
                P3EngVcAPI.Destroy();
            });
            return result;
        }

        /// <summary>   The request, read as ProService reads it; it must be of the given command. </summary>
        public static IPCCommand Read(int command, byte[] request)
        {
            IPCCommand sent = new IPCCommand(command);
            Assert.True(sent.InputFromServer(request));
            return sent;
        }

        /// <summary>   The bytes of ProService's answer with the given return value. </summary>
        public static byte[] Reply(IPCCommand answer, int returnValue)
        {
            return ProService.Program.Answer(answer.OutputToServer(), returnValue);
        }

        public static void AddInts(IPCCommand answer, params int[] values)
        {
            foreach (int value in values)
            {
                answer.AddInt(value);
            }
        }

        public static void AddDoubles(IPCCommand answer, params double[] values)
        {
            foreach (double value in values)
            {
                answer.AddDouble(value);
            }
        }
    }
}
