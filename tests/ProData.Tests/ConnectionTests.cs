/*
 * Checks how P3EngVcAPI connects to and leaves ProService. Each test starts ProService's serving
 * loop through ProServiceSession with its own answer function, makes calls inside that session,
 * and reads the first four bytes of each request as the command number. The loop is stopped when
 * WithProService returns, so any call made outside a session finds no service, and the failure
 * tests rely on that.
 */
using System;
using System.Collections.Generic;
using Brimeto.SCS900.Data.ProData;
using ProDataIPC;
using Xunit;

namespace ProData.Tests
{
    /// <summary>   Connect to and leave ProService. </summary>
    public class ConnectionTests
    {
        [Fact]
        public void InitAndDestroy_SendInitializeAndExitToProService()
        {
            List<int> commands = new List<int>();
            ProServiceSession.WithProService(request =>
            {
                // The command number is in the first four bytes of every request, so this list
                // records the commands in the order they were sent.
                commands.Add(BitConverter.ToInt32(request, 0));
                return ProService.Program.Answer(request, 1);
            }, () =>
            {
                P3EngVcAPI.Init();
                // Reading the last entry checks which command each call sent most recently.
                Assert.Equal((int)IPCCommand.Command.Initialize, commands[commands.Count - 1]);
                P3EngVcAPI.Destroy();
                Assert.Equal((int)IPCCommand.Command.Exit, commands[commands.Count - 1]);
            });
        }

        [Fact]
        public void Init_AfterProServiceWentDown_ConnectsAgainWhenItIsBack()
        {
            // This session lets Init connect and then stops the loop without a Destroy, so the
            // next Init, made with no loop running, has to throw.
            ProServiceSession.WithProService(request => ProService.Program.Answer(request, 1), () => P3EngVcAPI.Init());
            Assert.Throws<CommunicationException>(() => P3EngVcAPI.Init());
            List<int> commands = new List<int>();
            ProServiceSession.WithProService(request =>
            {
                commands.Add(BitConverter.ToInt32(request, 0));
                return ProService.Program.Answer(request, 1);
            }, () => P3EngVcAPI.Init());
            // Reconnecting once the service is back sends exactly one request, an Initialize.
            Assert.Equal(new[] { (int)IPCCommand.Command.Initialize }, commands);
        }

        [Fact]
        public void Init_WithNoProServiceRunning_ThrowsCommunicationException()
        {
            Assert.Throws<CommunicationException>(() => P3EngVcAPI.Init());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Init_OnAnAnswerOfAnotherCommandOrCutShort_ThrowsCommunicationException(bool cutShort)
        {
            ProServiceSession.WithProService(request =>
            {
                // Either the first six bytes of the request come back, or a complete answer built
                // for command 1 comes back in place of the Initialize answer; Init must throw in
                // both cases.
                return cutShort ? request.AsSpan(0, 6).ToArray() : ProService.Program.Answer(new IPCCommand(1).OutputToServer(), 1);
            }, () => Assert.Throws<CommunicationException>(() => P3EngVcAPI.Init()));
        }
    }
}
