/*
 * Checks P3EngVcAPI calls on polyline records and polysegs against answers built by hand. Each
 * request is decoded item by item with Read and compared, in order, with the call's arguments. The
 * answer repeats that item order, and the tests then check what comes back in ref values, in
 * arrays, through a pinned buffer, or in a returned node. The PSEG tests also show that a node is
 * returned on a return value of zero and null on any other.
 */
using System.Linq;
using System.Runtime.InteropServices;
using Brimeto.SCS900.Data.ProData;
using ProDataIPC;
using Xunit;
using static ProData.Tests.ProServiceSession;

namespace ProData.Tests
{
    /// <summary>   Records and polylines. </summary>
    public class RecordTests
    {
        [Fact]
        public void TM_PlineGetCurveCp_SendsTheControlPointAndTakesTheCurve()
        {
            int curveType = 0;
            double[] attr = { 0.5, 0.25 };
            int result = Call(request =>
            {
                IPCCommand sent = Read((int)IPC_COMMANDS.IPC_PLINEGETCURVECP, request);
                // Items 0 to 2 are the two given ints and the current curve type 0; the attribute
                // array follows at item 3.
                Assert.Equal(new[] { 4, 2, 0 }, Enumerable.Range(0, 3).Select(sent.GetInt));
                Assert.Equal(new[] { 0.5, 0.25 }, sent.GetDoubleArray(3));
                IPCCommand answer = new IPCCommand((int)IPC_COMMANDS.IPC_PLINEGETCURVECP);
                AddInts(answer, 4, 2, 3);
                answer.AddDoubleArray(new[] { 1.5, 2.5 });
                return Reply(answer, 1);
            }, () => P3EngVcAPI.TM_PlineGetCurveCp(4, 2, ref curveType, attr));
            Assert.Equal(1, result);
            Assert.Equal(3, curveType);
            Assert.Equal(new[] { 1.5, 2.5 }, attr);
        }

        [Fact]
        public void TM_PlineGetCurveCp_WithABufferPointer_FillsTheBufferWithTheCurve()
        {
            int curveType = 0;
            double[] attr = new double[2];
            // Pinning keeps the array's address fixed while the IntPtr overload writes through it;
            // the finally block releases the pin even if Call throws.
            GCHandle buffer = GCHandle.Alloc(attr, GCHandleType.Pinned);
            try
            {
                Call(request =>
                {
                    IPCCommand answer = new IPCCommand((int)IPC_COMMANDS.IPC_PLINEGETCURVECP);
                    AddInts(answer, 4, 2, 3);
                    answer.AddDoubleArray(new[] { 1.5, 2.5 });
                    return Reply(answer, 1);
                }, () => P3EngVcAPI.TM_PlineGetCurveCp(4, 2, ref curveType, buffer.AddrOfPinnedObject()));
            }
            finally
            {
                buffer.Free();
            }
            // The pointer was the address of attr's own storage, so the values written through it
            // show up in the managed array.
            Assert.Equal(new[] { 1.5, 2.5 }, attr);
        }

        [Fact]
        public void TM_NewPlineRec_SendsEachPointWithTheNullElevation()
        {
            P3EngVcAPIContants.tmPOINT[] pts = { new P3EngVcAPIContants.tmPOINT { x = 1, y = 2 }, new P3EngVcAPIContants.tmPOINT { x = 3, y = 4 } };
            int plineRec = 0;
            Call(request =>
            {
                // The points travel as a location array at item 3 of command 43.
                PRO_LOCATION[] locations = Read(43, request).GetLocationArray(3);
                // Each point's Z has to be -9.99e+27, the value the test name calls the null
                // elevation, because tmPOINT carries only x and y.
                Assert.Equal(new[] { 1.0, 2.0, -9.99e+27, 3.0, 4.0, -9.99e+27 }, new[] { locations[0].X, locations[0].Y, locations[0].Z, locations[1].X, locations[1].Y, locations[1].Z });
                // Answering with the request itself and a return of 1 is enough here, because the
                // test checks only what was sent.
                return ProService.Program.Answer(request, 1);
            }, () => P3EngVcAPI.TM_NewPlineRec(1, 0, 2, pts, ref plineRec));
        }
    }

    /// <summary>   Polysegs. </summary>
    public class PolysegTests
    {
        [Fact]
        public void TM_GetPointPolyseg_SendsTheNodeAndTakesThePoint()
        {
            double x = 0.5, y = 0.25, z = 0.125;
            int visible = 1, hatype = 2, dtype = 3, vatype = 4, index = 5, ptnum = 6;
            byte[] description = new byte[2];
            int result = Call(request =>
            {
                IPCCommand sent = Read(61, request);
                // The request has 13 items: three leading ints at 0 to 2, x, y and z at 3 to 5,
                // the six ref ints at 6 to 11, and the description buffer at 12.
                Assert.Equal(new[] { 7, 8, 2 }, Enumerable.Range(0, 3).Select(sent.GetInt));
                Assert.Equal(new[] { 0.5, 0.25, 0.125 }, Enumerable.Range(3, 3).Select(sent.GetDouble));
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Enumerable.Range(6, 6).Select(sent.GetInt));
                Assert.Equal(new byte[2], sent.GetByteArray(12));
                IPCCommand answer = new IPCCommand(61);
                AddInts(answer, 7, 8, 2);
                AddDoubles(answer, 3.5, 4.5, 5.5);
                AddInts(answer, 16, 17, 18, 19, 20, 21);
                answer.AddByteArray(new byte[] { 80, 0 });
                return Reply(answer, 1);
            }, () => P3EngVcAPI.TM_GetPointPolyseg(7, 8, 2, ref x, ref y, ref z, ref visible, ref hatype, ref dtype, ref vatype, ref index, ref ptnum, description));
            Assert.Equal(1, result);
            // Every ref value is replaced with the answer's value, and each differs from the one
            // that was sent.
            Assert.Equal(new[] { 3.5, 4.5, 5.5 }, new[] { x, y, z });
            Assert.Equal(new[] { 16, 17, 18, 19, 20, 21 }, new[] { visible, hatype, dtype, vatype, index, ptnum });
            Assert.Equal(new byte[] { 80, 0 }, description);
        }
    }

    /// <summary>   Polyseg editing and marshaling. </summary>
    public class PolysegEditingTests
    {
        [Fact]
        public void PSEG_InsertPointPolyseg_SendsThePointAndReturnsTheNodeOnZero()
        {
            GeoAPI.DPT3D point = new GeoAPI.DPT3D { x = 1, y = 2, z = 3 };
            int noMemory = 0;
            PolysegAPIConstants.POLYSEG_NODE node = Call(request =>
            {
                IPCCommand sent = Read((int)IPCMethods.eIPCMethods.PSEG_InsertPointPolyseg, request);
                Assert.Equal(new[] { 3, 4 }, Enumerable.Range(0, 2).Select(sent.GetInt));
                Assert.Equal(new[] { 1.0, 2.0, 3.0 }, Enumerable.Range(2, 3).Select(sent.GetDouble));
                Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Enumerable.Range(5, 5).Select(sent.GetInt));
                // The name goes as a string item, not as bytes, and noMemory follows at item 11.
                Assert.Equal("P1", sent.GetString(10));
                Assert.Equal(0, sent.GetInt(11));
                IPCCommand answer = new IPCCommand((int)IPCMethods.eIPCMethods.PSEG_InsertPointPolyseg);
                AddInts(answer, 3, 4);
                AddDoubles(answer, 1.5, 2.5, 3.5);
                AddInts(answer, 1, 2, 3, 4, 5);
                answer.AddString("P1");
                answer.AddInt(1);
                // The node comes after all the echoed arguments, as the last item of the answer.
                answer.AddPolysegNode(new PolysegAPIConstants.POLYSEG_NODE { node_prev = 4, index = 9, x = 1.5, station = 12.5 });
                // A return value of zero is the case in which the call has to give back this node.
                return Reply(answer, 0);
            }, () => P3EngVcAPI.PSEG_InsertPointPolyseg(3, 4, ref point, 1, 2, 3, 4, 5, "P1", ref noMemory));
            Assert.Equal(new[] { 4, 9 }, new[] { node.node_prev, node.index });
            Assert.Equal(new[] { 1.5, 12.5 }, new[] { node.x, node.station });
            // The point and noMemory are written back from the echoed items ahead of the node.
            Assert.Equal(new[] { 1.5, 2.5, 3.5 }, new[] { point.x, point.y, point.z });
            Assert.Equal(1, noMemory);
        }

        [Fact]
        public void PSEG_InsertPointPolyseg_ReturnsNullOnANonZeroReturn()
        {
            GeoAPI.DPT3D point = new GeoAPI.DPT3D();
            int noMemory = 0;
            // A return value of 2, which is not zero, has to make the call return null.
            PolysegAPIConstants.POLYSEG_NODE node = Call(request => ProService.Program.Answer(request, 2),
                () => P3EngVcAPI.PSEG_InsertPointPolyseg(3, 4, ref point, 1, 2, 3, 4, 5, "P1", ref noMemory));
            Assert.Null(node);
        }
    }
}
