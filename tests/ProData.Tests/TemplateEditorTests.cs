/*
 * Checks two template-editor calls of P3EngVcAPI, and its IndexOfBytes search over a byte array.
 * The editor calls run through Call like the other tests. The station call sends its name as a
 * string item and gets it back replaced. The first-station call turns its return value into a
 * bool.
 */
using System.Collections.Generic;
using Brimeto.SCS900.Data.ProData;
using ProDataIPC;
using Xunit;
using static ProData.Tests.ProServiceSession;

namespace ProData.Tests
{
    /// <summary>   Template editor. </summary>
    public class TemplateEditorTests
    {
        [Fact]
        public void TE_GetFinishedGradeTemplateStation_SendsTheTemplateAndTakesItsStationAndName()
        {
            double station = 0;
            string name = "T0";
            int result = Call(request =>
            {
                IPCCommand sent = Read((int)IPCMethods.eIPCMethods.TE_GetFinishedGradeTemplateStation, request);
                Assert.Equal(new[] { 2, 3 }, new[] { sent.GetInt(0), sent.GetInt(1) });
                // The out station still takes up an item, sent as 0, so the name and the two ints
                // keep their places at items 3 to 5.
                Assert.Equal(0, sent.GetDouble(2));
                Assert.Equal("T0", sent.GetString(3));
                Assert.Equal(new[] { 1, 2 }, new[] { sent.GetInt(4), sent.GetInt(5) });
                IPCCommand answer = new IPCCommand((int)IPCMethods.eIPCMethods.TE_GetFinishedGradeTemplateStation);
                AddInts(answer, 2, 3);
                answer.AddDouble(40.5);
                answer.AddString("Ramp");
                AddInts(answer, 1, 2);
                // The call passes the return value 6 through as its int result.
                return Reply(answer, 6);
            }, () => P3EngVcAPI.TE_GetFinishedGradeTemplateStation(2, 3, out station, ref name, 1, 2));
            Assert.Equal(6, result);
            Assert.Equal(40.5, station);
            Assert.Equal("Ramp", name);
        }

        [Fact]
        public void TE_GetFirstTemplateStation_IsTrueOnlyOnAReturnOfOne()
        {
            // Three calls take the return values 1, 2 and 0 in turn, so the results show that only
            // 1 gives true and that both 0 and another non-zero value give false.
            Queue<int> returnValues = new Queue<int>(new[] { 1, 2, 0 });
            double station;
            string name = "";
            bool[] results = Call(request => ProService.Program.Answer(request, returnValues.Dequeue()), () => new[]
            {
                P3EngVcAPI.TE_GetFirstTemplateStation(0, 0, out station, ref name, 0, 0),
                P3EngVcAPI.TE_GetFirstTemplateStation(0, 0, out station, ref name, 0, 0),
                P3EngVcAPI.TE_GetFirstTemplateStation(0, 0, out station, ref name, 0, 0)
            });
            Assert.Equal(new[] { true, false, false }, results);
        }
    }

    /// <summary>   Byte buffers. </summary>
    public class ByteBufferTests
    {
        [Fact]
        public void IndexOfBytes_GivesWhereTheValueFirstStands()
        {
            // The first zero is at index 2; the later zero at index 4 is not the one reported.
            Assert.Equal(2, P3EngVcAPI.IndexOfBytes(new byte[] { 82, 49, 0, 65, 0 }, 0));
        }

        [Fact]
        public void IndexOfBytes_IsMinusOneForNullEmptyAndAbsent()
        {
            // A null array, an empty array, and an array without the value each give -1.
            Assert.Equal(new[] { -1, -1, -1 }, new[]
            {
                P3EngVcAPI.IndexOfBytes(null, 0),
                P3EngVcAPI.IndexOfBytes(new byte[0], 0),
                P3EngVcAPI.IndexOfBytes(new byte[] { 82, 49 }, 0)
            });
        }
    }
}
