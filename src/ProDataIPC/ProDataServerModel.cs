using System;
using System.IO;
using System.IO.Pipes;

namespace ProDataIPC
{
    /// <summary>   The channel to ProService: the named pipe "ProService" on this machine, one connection a call.
    ///             Each way a message goes as an int32 length and its bytes. </summary>
    public class ProDataServerModel
    {
        private const string PipeName = "ProService";
        private const int ConnectTimeoutMilliseconds = 3000;

        /// <summary>   Sends a command to ProService and waits for its answer. </summary>
        ///
        /// <param name="byteStreamOut">    The command to send. </param>
        ///
        /// <returns>   The answer, or null if ProService can't be reached or the pipe breaks. </returns>
        public byte[] InvokeCommand(byte[] byteStreamOut)
        {
            try
            {
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut))
                {
                    pipe.Connect(ConnectTimeoutMilliseconds);
                    BinaryWriter writer = new BinaryWriter(pipe);
                    writer.Write(byteStreamOut.Length);
                    writer.Write(byteStreamOut);
                    writer.Flush();
                    BinaryReader reader = new BinaryReader(pipe);
                    int length = reader.ReadInt32();
                    byte[] answer = reader.ReadBytes(length);
                    return answer.Length == length ? answer : null;
                }
            }
            catch (Exception e) when (e is IOException || e is TimeoutException)
            {
                return null;
            }
        }
    }
}
