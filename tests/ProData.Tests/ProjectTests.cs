/*
 * Checks that the project, layer, units, project-variable and TML calls of P3EngVcAPI put their
 * arguments into the request in order and copy the answer's values back into the caller's ref
 * values and arrays. Each test runs inside Call, which answers Initialize and Exit itself, so the
 * lambda sees only the call's own command. Read decodes that request and asserts its command
 * number. Reply wraps a hand-built answer with the return value that the call must hand back.
 */
using Brimeto.SCS900.Data.ProData;
using ProDataIPC;
using Xunit;
using static ProData.Tests.ProServiceSession;

namespace ProData.Tests
{
    /// <summary>   Project contexts and files. </summary>
    public class ProjectFileTests
    {
        [Fact]
        public void TM_ReadProject_SendsTheFileNameAndLockStatusAndTakesTheAnswer()
        {
            byte[] fname = { 97, 46, 112, 0 };
            int lockStatus = 5;
            // The answer carries different bytes and a different lock status from those sent, so
            // the asserts after Call show that both were written back rather than left as passed.
            int result = Call(request =>
            {
                IPCCommand sent = Read(3, request);
                Assert.Equal(new byte[] { 97, 46, 112, 0 }, sent.GetByteArray(0));
                Assert.Equal(5, sent.GetInt(1));
                IPCCommand answer = new IPCCommand(3);
                answer.AddByteArray(new byte[] { 98, 46, 112, 0 });
                answer.AddInt(2);
                // The call must return this 7 unchanged as its int result.
                return Reply(answer, 7);
            }, () => P3EngVcAPI.TM_ReadProject(fname, ref lockStatus));
            Assert.Equal(7, result);
            // The caller's own array is overwritten in place with the answer's bytes, which have
            // the same length as those sent.
            Assert.Equal(new byte[] { 98, 46, 112, 0 }, fname);
            Assert.Equal(2, lockStatus);
        }
    }

    /// <summary>   Layers. </summary>
    public class LayerTests
    {
        [Fact]
        public void TM_GetLayerIndex_SendsTheNameAndTakesTheLayer()
        {
            byte[] name = { 76, 49, 0 };
            int layer = -1;
            int result = Call(request =>
            {
                IPCCommand sent = Read(5, request);
                Assert.Equal(new byte[] { 76, 49, 0 }, sent.GetByteArray(0));
                // The starting layer value of -1 is sent as well, as item 1 after the name.
                Assert.Equal(-1, sent.GetInt(1));
                IPCCommand answer = new IPCCommand(5);
                answer.AddByteArray(new byte[] { 76, 50, 0 });
                answer.AddInt(4);
                return Reply(answer, 1);
            }, () => P3EngVcAPI.TM_GetLayerIndex(name, ref layer));
            Assert.Equal(1, result);
            Assert.Equal(new byte[] { 76, 50, 0 }, name);
            Assert.Equal(4, layer);
        }
    }

    /// <summary>   Units and settings. </summary>
    public class UnitsTests
    {
        [Fact]
        public void TM_GetProjectUnits_SendsTheUnitsAndArraysAndTakesTheAnswer()
        {
            int units = 1;
            int[] sheetUnits = { 2, 3 };
            int[] scaling = { 4 };
            int result = Call(request =>
            {
                IPCCommand sent = Read(9, request);
                Assert.Equal(1, sent.GetInt(0));
                // The units value is item 0, and each array follows as its own item, at items 1
                // and 2.
                Assert.Equal(new[] { 2, 3 }, sent.GetIntArray(1));
                Assert.Equal(new[] { 4 }, sent.GetIntArray(2));
                IPCCommand answer = new IPCCommand(9);
                answer.AddInt(6);
                answer.AddIntArray(new[] { 7, 8 });
                answer.AddIntArray(new[] { 9 });
                return Reply(answer, 1);
            }, () => P3EngVcAPI.TM_GetProjectUnits(ref units, sheetUnits, scaling));
            Assert.Equal(1, result);
            Assert.Equal(6, units);
            // Both arrays come back filled in place, with the same lengths as those sent.
            Assert.Equal(new[] { 7, 8 }, sheetUnits);
            Assert.Equal(new[] { 9 }, scaling);
        }
    }

    /// <summary>   Project variables. </summary>
    public class ProjectVariableTests
    {
        [Fact]
        public void TM_GetStringProjVar_SendsTheNameAndTakesTheTypeAndValue()
        {
            byte[] name = { 86, 0 };
            byte[] desc = new byte[3];
            int type = 0;
            int result = Call(request =>
            {
                IPCCommand sent = Read(16, request);
                Assert.Equal(new byte[] { 86, 0 }, sent.GetByteArray(0));
                // The length given as the second argument goes as item 1, then the current type,
                // then the zeroed description buffer, so the request has four items in that order.
                Assert.Equal(3, sent.GetInt(1));
                Assert.Equal(0, sent.GetInt(2));
                Assert.Equal(new byte[3], sent.GetByteArray(3));
                IPCCommand answer = new IPCCommand(16);
                answer.AddByteArray(new byte[] { 86, 0 });
                answer.AddInt(3);
                answer.AddInt(2);
                answer.AddByteArray(new byte[] { 120, 121, 0 });
                return Reply(answer, 1);
            }, () => P3EngVcAPI.TM_GetStringProjVar(name, 3, ref type, desc));
            Assert.Equal(1, result);
            Assert.Equal(2, type);
            Assert.Equal(new byte[] { 120, 121, 0 }, desc);
        }
    }

    /// <summary>   TML values. </summary>
    public class TmlValueTests
    {
        [Fact]
        public void TM_TmlGetString_SendsTheIndexAndTakesTheBuffer()
        {
            byte[] buffer = new byte[3];
            int result = Call(request =>
            {
                IPCCommand sent = Read(20, request);
                // The index and the size go first, then a zeroed buffer of that size.
                Assert.Equal(9, sent.GetInt(0));
                Assert.Equal(3, sent.GetInt(1));
                Assert.Equal(new byte[3], sent.GetByteArray(2));
                IPCCommand answer = new IPCCommand(20);
                answer.AddInt(9);
                answer.AddInt(3);
                answer.AddByteArray(new byte[] { 120, 121, 0 });
                return Reply(answer, 1);
            }, () => P3EngVcAPI.TM_TmlGetString(9, 3, buffer));
            Assert.Equal(1, result);
            // The buffer is filled in place from the answer's third item.
            Assert.Equal(new byte[] { 120, 121, 0 }, buffer);
        }
    }
}
