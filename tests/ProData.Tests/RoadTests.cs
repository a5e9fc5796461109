/*
 * Checks the road, template and road-display calls of P3EngVcAPI, including calls that take more
 * than one exchange with ProService. The simple calls are checked as in the other files: request
 * items in argument order, then answer values copied back. The display calls send follow-up
 * commands, one for each cross-section line or template segment. For that reason the answer
 * functions branch on the command number in the first four bytes, and queues give each call in
 * turn a different answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.ProData;
using ProDataIPC;
using TMFormatUnits;
using Xunit;
using static ProData.Tests.ProServiceSession;

namespace ProData.Tests
{
    /// <summary>   Roads, roadways and surfaces. </summary>
    public class RoadTests
    {
        [Fact]
        public void TM_GetRoad_SendsTheRoadAndTakesItsNamesAndCounts()
        {
            byte[] name = new byte[3];
            byte[] desc = new byte[2];
            int iHal = 1, nroads = 2, nxsections = 3, nskip = 4, found = 5;
            int result = Call(request =>
            {
                IPCCommand sent = Read((int)DataConnectDotnetCommands.TM_GetRoad, request);
                // The road number goes first, then the two zeroed buffers, then the five ref ints
                // at items 3 to 7.
                Assert.Equal(8, sent.GetInt(0));
                Assert.Equal(new byte[3], sent.GetByteArray(1));
                Assert.Equal(new byte[2], sent.GetByteArray(2));
                Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Enumerable.Range(3, 5).Select(sent.GetInt));
                IPCCommand answer = new IPCCommand((int)DataConnectDotnetCommands.TM_GetRoad);
                answer.AddInt(8);
                answer.AddByteArray(new byte[] { 82, 49, 0 });
                answer.AddByteArray(new byte[] { 68, 0 });
                AddInts(answer, 11, 12, 13, 14, 15);
                return Reply(answer, 1);
            }, () => P3EngVcAPI.TM_GetRoad(8, name, desc, ref iHal, ref nroads, ref nxsections, ref nskip, ref found));
            Assert.Equal(1, result);
            Assert.Equal(new byte[] { 82, 49, 0 }, name);
            Assert.Equal(new byte[] { 68, 0 }, desc);
            // All five ref ints are replaced with the answer's values, in argument order.
            Assert.Equal(new[] { 11, 12, 13, 14, 15 }, new[] { iHal, nroads, nxsections, nskip, found });
        }
    }

    /// <summary>   Templates. </summary>
    public class TemplateTests
    {
        [Fact]
        public void TM_GetHeaderTemplate_SendsTheTemplateAndTakesItsPosition()
        {
            double station = 0.5;
            int segment = 1, nleft = 2, nright = 3;
            byte[] name = new byte[2];
            int result = Call(request =>
            {
                IPCCommand sent = Read((int)COMMAND.TM_GETHEADERTEMPLATE, request);
                // The request holds four ints, then the station double at item 4, the three ref
                // ints at items 5 to 7, and the name buffer at item 8.
                Assert.Equal(new[] { 4, 5, 6, 7 }, Enumerable.Range(0, 4).Select(sent.GetInt));
                Assert.Equal(0.5, sent.GetDouble(4));
                Assert.Equal(new[] { 1, 2, 3 }, Enumerable.Range(5, 3).Select(sent.GetInt));
                Assert.Equal(new byte[2], sent.GetByteArray(8));
                IPCCommand answer = new IPCCommand((int)COMMAND.TM_GETHEADERTEMPLATE);
                AddInts(answer, 4, 5, 6, 7);
                answer.AddDouble(20.5);
                AddInts(answer, 11, 12, 13);
                answer.AddByteArray(new byte[] { 84, 0 });
                return Reply(answer, 1);
            }, () => P3EngVcAPI.TM_GetHeaderTemplate(4, 5, 6, 7, ref station, ref segment, ref nleft, ref nright, name));
            Assert.Equal(1, result);
            Assert.Equal(20.5, station);
            Assert.Equal(new[] { 11, 12, 13 }, new[] { segment, nleft, nright });
            Assert.Equal(new byte[] { 84, 0 }, name);
        }
    }

    /// <summary>   Road geometry for display. </summary>
    public class RoadDisplayTests
    {
        [Fact]
        public void TMO_InitStations_SendsTheRoadAndTakesItsFlagsAndStations()
        {
            bool bHasXSection = false, bHasTemplate = true;
            double start = 0.5, halStart = 0.25, end = 0.125;
            int result = Call(request =>
            {
                IPCCommand sent = Read((int)COMMAND.TMO_INITSTATIONS, request);
                // Bools go as their own items rather than as ints, and the first bool argument is
                // item 0.
                Assert.True(sent.GetBool(0));
                Assert.Equal(new[] { 1, 2, 3, 4 }, Enumerable.Range(1, 4).Select(sent.GetInt));
                // The ref flags are sent with their current values, false and true.
                Assert.Equal(new[] { false, true }, new[] { sent.GetBool(5), sent.GetBool(6) });
                Assert.Equal(new[] { 0.5, 0.25, 0.125 }, Enumerable.Range(7, 3).Select(sent.GetDouble));
                IPCCommand answer = new IPCCommand((int)COMMAND.TMO_INITSTATIONS);
                // The answer reverses both ref flags, so the later assert shows that they were
                // written back.
                answer.AddBool(true);
                AddInts(answer, 1, 2, 3, 4);
                answer.AddBool(true);
                answer.AddBool(false);
                AddDoubles(answer, 10.5, 11.5, 12.5);
                return Reply(answer, 1);
            }, () => P3EngVcAPI.TMO_InitStations(true, 1, 2, 3, 4, ref bHasXSection, ref bHasTemplate, ref start, ref halStart, ref end));
            Assert.Equal(1, result);
            Assert.Equal(new[] { true, false }, new[] { bHasXSection, bHasTemplate });
            Assert.Equal(new[] { 10.5, 11.5, 12.5 }, new[] { start, halStart, end });
        }

        [Fact]
        public void TMO_GetPolyline_TakesTheSegmentsOnlyWhenBHasSegmentComesBackTrue()
        {
            // The first call's answer says there is no segment, and the second call's answer says
            // there is one.
            Queue<bool> hasSegment = new Queue<bool>(new[] { false, true });
            PRO_SEGMENT[] mine = new PRO_SEGMENT[1];
            // segments starts as the same reference as mine, so Assert.Same can show that the
            // first call left it alone.
            PRO_SEGMENT[] segments = mine;
            bool bHasSegment = false;
            List<PRO_SEGMENT[]> results = Call(request =>
            {
                IPCCommand answer = new IPCCommand((int)COMMAND.TMO_GETPOLYLINE);
                AddInts(answer, 0, 0);
                AddDoubles(answer, 0, 0);
                // Each answer carries a two-segment array, so only this flag decides whether the
                // call takes it.
                answer.AddBool(hasSegment.Dequeue());
                answer.AddProSegmentArray(new[] { new PRO_SEGMENT(), new PRO_SEGMENT { End = new PRO_LOCATION { X = 5 } } });
                return Reply(answer, 1);
            }, () =>
            {
                P3EngVcAPI.TMO_GetPolyline(LinearType.Meters, 2, 0, 10, ref bHasSegment, ref segments);
                PRO_SEGMENT[] first = segments;
                P3EngVcAPI.TMO_GetPolyline(LinearType.Meters, 2, 0, 10, ref bHasSegment, ref segments);
                return new List<PRO_SEGMENT[]> { first, segments };
            });
            // With bHasSegment false, the first call kept the caller's own array even though the
            // answer carried two segments.
            Assert.Same(mine, results[0]);
            // The second call replaced segments with the answer's array, whose second segment ends
            // at X = 5.
            Assert.Equal(2, results[1].Length);
            Assert.Equal(5, results[1][1].End.X);
        }

        [Fact]
        public void TMO_GetXSection_AsksForThePointsOfEachLineThatComesBack()
        {
            List<int> linesAsked = new List<int>();
            double station = 0, azimuth = 0;
            NLLocation location = null;
            PRO_XSECTION_POLYLINE[] lines = null;
            List<PRO_XSECTION_SEGMENT[]> segments = null;
            int result = Call(request =>
            {
                // TMO_GetXSection sends TPR_GETXSECTIONPOINTS requests after its own, and the
                // first four bytes tell them apart.
                if (BitConverter.ToInt32(request, 0) == (int)COMMAND.TPR_GETXSECTIONPOINTS)
                {
                    int line = Read((int)COMMAND.TPR_GETXSECTIONPOINTS, request).GetInt(0);
                    linesAsked.Add(line);
                    IPCCommand points = new IPCCommand((int)COMMAND.TPR_GETXSECTIONPOINTS);
                    points.AddInt(line);
                    points.AddProXSectionSegmentArray(new PRO_XSECTION_SEGMENT[line + 1]);
                    return Reply(points, 1);
                }
                IPCCommand sent = Read((int)COMMAND.TMO_GETXSECTION, request);
                // The LinearType goes as an int item ahead of the two ints, and the station
                // follows as item 3.
                Assert.Equal(new[] { (int)LinearType.USSurveyFeet, 3, 4 }, Enumerable.Range(0, 3).Select(sent.GetInt));
                Assert.Equal(30.5, sent.GetDouble(3));
                IPCCommand answer = new IPCCommand((int)COMMAND.TMO_GETXSECTION);
                AddInts(answer, 2, 3, 4);
                answer.AddDouble(30.5);
                // After the three ints and the station come an int, two bools, then five doubles
                // (station, x, y, z, azimuth), a bool, and the polyline array.
                answer.AddInt(1);
                answer.AddBool(true);
                answer.AddBool(false);
                AddDoubles(answer, 31.5, 1, 2, 3, 0.75);
                answer.AddBool(true);
                answer.AddProXSectionPolylineArray(new[] { new PRO_XSECTION_POLYLINE { Name = "L" }, new PRO_XSECTION_POLYLINE { Name = "R" } });
                return Reply(answer, 1);
            }, () => P3EngVcAPI.TMO_GetXSection(LinearType.USSurveyFeet, 3, 4, 30.5, 1, true, false, out station, out location, out azimuth, out lines, out segments));
            Assert.Equal(1, result);
            // The five doubles are read into station, then location x, y and z, then azimuth, in
            // that order.
            Assert.Equal(new[] { 31.5, 1, 2, 3, 0.75 }, new[] { station, location.x, location.y, location.z, azimuth });
            Assert.Equal(new[] { "L", "R" }, lines.Select(line => line.Name));
            // One follow-up is asked for each returned line, in order 0 then 1.
            Assert.Equal(new[] { 0, 1 }, linesAsked);
            Assert.Equal(new[] { 1, 2 }, segments.Select(points => points.Length));
        }

        [Fact]
        public void TMO_GetTemplateSegments_IsFalseWithoutSegmentsAndElseTakesThePointsOfEach()
        {
            // The first call is answered with 0 segments and the second with 2.
            Queue<int> segmentCounts = new Queue<int>(new[] { 0, 2 });
            List<List<NLLocation>> segmentLists = null;
            bool[] results = Call(request =>
            {
                // Each template segment gets its own GET_TMO_POINT_ARRAY request, which carries
                // the segment number as item 0.
                if (BitConverter.ToInt32(request, 0) == (int)COMMAND.GET_TMO_POINT_ARRAY)
                {
                    int segment = Read((int)COMMAND.GET_TMO_POINT_ARRAY, request).GetInt(0);
                    IPCCommand points = new IPCCommand((int)COMMAND.GET_TMO_POINT_ARRAY);
                    points.AddInt(segment);
                    // Segment s gets s + 1 points, each with X = s, Y = its index and Z = 7, so
                    // segment 1's second point is (1, 1, 7).
                    points.AddLocationArray(Enumerable.Range(0, segment + 1).Select(i => new PRO_LOCATION { X = segment, Y = i, Z = 7 }).ToArray());
                    return Reply(points, 1);
                }
                IPCCommand answer = new IPCCommand((int)COMMAND.GET_TEMPLATE_HORIZONTAL_SEGMENTS);
                // The segment count is the third int of the answer.
                AddInts(answer, 0, 9, segmentCounts.Dequeue());
                return Reply(answer, 1);
            }, () => new[]
            {
                P3EngVcAPI.TMO_GetTemplateSegments(LinearType.Meters, 9, ref segmentLists),
                P3EngVcAPI.TMO_GetTemplateSegments(LinearType.Meters, 9, ref segmentLists)
            });
            // The call with zero segments returns false, and the call with two returns true.
            Assert.Equal(new[] { false, true }, results);
            // After the second call, segmentLists holds one list per segment, with 1 and 2 points
            // for segments 0 and 1.
            Assert.Equal(new[] { 1, 2 }, segmentLists.Select(list => list.Count));
            // segmentLists[1][1] is segment 1's point at index 1, traced from the answer above as
            // X = 1, Y = 1, Z = 7.
            Assert.Equal(new[] { 1.0, 1.0, 7.0 }, new[] { segmentLists[1][1].x, segmentLists[1][1].y, segmentLists[1][1].z });
        }
    }
}
