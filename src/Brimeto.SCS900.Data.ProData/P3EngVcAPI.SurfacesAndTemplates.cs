using ProDataIPC;
using System;
using System.Collections.Generic;
using TMFormatUnits;
using Brimeto.Notelib;

namespace Brimeto.SCS900.Data.ProData
{
	public static partial class P3EngVcAPI
	{
		#region TM_FUNCTION_EXPORT
		/// <summary>
		/// Returns the surface attributes for the specified surface.
		/// </summary>
		/// <param name="iroad">The road index.</param>
		/// <param name="iSurface">The surface index.</param>
		/// <param name="type">The formation type.</param>
		/// <param name="finish">The finish surface.</param>
		/// <param name="slice">The smart template number.</param>
		/// <param name="profile">The surface profile flag.</param>
		/// <param name="iMaterial">The surface material index.</param>
		/// <param name="name">The surface name.</param>
		/// <returns>
		/// 0 if any error occurs, otherwise positive value is returned.
		/// </returns>
		public static int TM_GetSurface(int iroad, int iSurface, ref int type, ref int finish, ref int slice, ref int profile, ref int iMaterial, byte[] name)
		{
			IPCCommand cmd = new IPCCommand((int)COMMAND.TM_GETSURFACE);

			cmd.AddInt(iroad);
			cmd.AddInt(iSurface);
			cmd.AddInt(type);
			cmd.AddInt(finish);
			cmd.AddInt(slice);
			cmd.AddInt(profile);
			cmd.AddInt(iMaterial);
			cmd.AddByteArray(name);
			serviceModel.ExchangeCommand(ref cmd);
			// type through iMaterial come back from slots 2 to 6, after iroad and iSurface.
			type = cmd.GetInt(2);
			finish = cmd.GetInt(3);
			slice = cmd.GetInt(4);  
			profile = cmd.GetInt(5);  
			iMaterial = cmd.GetInt(6);  
			// name is slot 7 and is overwritten up to the caller's length.
			Array.Copy(cmd.GetByteArray(7), name, name.Length);
			return cmd.GetReturnIntData();
		}

		/// <summary>
		/// Returns the template's horizontal position.
		/// </summary>
		/// <param name="iRoad">The road index.</param>
		/// <param name="iRoadway">The roadway index.</param>
		/// <param name="type">The roadway type.</param>
		/// <param name="iTemplate">The template index.</param>
		/// <param name="station">The template station.</param>
		/// <param name="segment">The template segment.</param>
		/// <param name="nleft">The last station where the template is valid.</param>
		/// <param name="nright">The first station where the template is valid.</param>
		/// <param name="name">The template name.</param>
		/// <returns>
		/// 0 if any error occurs, otherwise positive value is returned
		/// </returns>
		public static int TM_GetHeaderTemplate(int iRoad, int iRoadway, int type, int iTemplate, ref double station, ref int segment, ref int nleft, ref int nright, byte[] name)
		{
			IPCCommand cmd = new IPCCommand((int)COMMAND.TM_GETHEADERTEMPLATE);

			cmd.AddInt(iRoad);
			cmd.AddInt(iRoadway);
			cmd.AddInt(type);
			cmd.AddInt(iTemplate);
			cmd.AddDouble(station);
			cmd.AddInt(segment);
			cmd.AddInt(nleft);
			cmd.AddInt(nright);
			cmd.AddByteArray(name);
			serviceModel.ExchangeCommand(ref cmd);
			// Gets may run in any order because each names its slot. segment is read last but
			// still from slot 5, so only the order of the Adds fixes the mapping.
			station = cmd.GetDouble(4);
			nleft = cmd.GetInt(6);
			nright = cmd.GetInt(7);
			Array.Copy(cmd.GetByteArray(8), name, name.Length);
			segment = cmd.GetInt(5);
			return cmd.GetReturnIntData();
		}

		/// <summary>
		/// Finds an existing template in the roadway section corresponding to the given Project and Section indexes using
		/// the specified matching criteria. If exact is true then an exact match will be searched. If the specified station
		/// is equal to the end of one template and the start of the "next" template then either will match.
		/// </summary>
		/// <param name="station">The station used to find template.</param>
		/// <param name="iRoad">The road index.</param>
		/// <param name="iRoadway">The roadway index.</param>
		/// <param name="type">The roadway type.</param>
		/// <param name="find">The choice to be found.</param>
		/// <param name="segment">The segment to be found.</param>
		/// <param name="iTemplate">The found template.</param>
		/// <param name="found">The found choice.</param>
		/// <returns>
		/// 0 if any error occurs, otherwise positive value is returned.
		/// </returns>
		public static int TM_FindTemplate(double station, int iRoad, int iRoadway, int type, int find, int segment, ref int iTemplate, ref int found)
		{
			// iTemplate and found are outputs in slots 6 and 7. Their incoming values only hold
			// those slots.
			IPCCommand cmd = new IPCCommand((int)COMMAND.TM_FINDTEMPLATE);

			cmd.AddDouble(station);
			cmd.AddInt(iRoad);
			cmd.AddInt(iRoadway);
			cmd.AddInt(type);
			cmd.AddInt(find);
			cmd.AddInt(segment);
			cmd.AddInt(iTemplate);
			cmd.AddInt(found);
			serviceModel.ExchangeCommand(ref cmd);
			iTemplate = cmd.GetInt(6);
			found = cmd.GetInt(7);	
			return cmd.GetReturnIntData();
		}

		/// <summary>
		/// Returns the given template's shape attributes and position information.
		/// </summary>
		/// <param name="iRoad">The road index.</param>
		/// <param name="iRoadway">The roadway index.</param>
		/// <param name="type">The roadway type.</param>
		/// <param name="iTemplate">The template index.</param>
		/// <param name="lr">Left or right side(0 = left, 1 = right).</param>
		/// <param name="iTShape">The template shape index.</param>
		/// <param name="vert_offset">The vertical offset of the shape.</param>
		/// <param name="horz_offset">The horizontal offset of the shape.</param>
		/// <param name="slope">The slope at the intersection point.</param>
		/// <param name="iGroup">The polygon group index.</param>
		/// <param name="iShape">The shape index.</param>
		/// <param name="iPoly">The shape polygon index.</param>
		/// <param name="super">The superelevation rotation point.</param>
		/// <param name="clip_to">The breakline index to clip to.</param>
		/// <param name="ihal">The hal index.</param>
		/// <param name="ival">The val index.</param>
		/// <param name="imaterial">The material index.</param>
		/// <param name="level">The locate mode(0 = from.val, 1 = to.val).</param>
		/// <param name="hlocateby">The horizontal locate mode.</param>
		/// <param name="vlocateby">The vertical locate mode.</param>
		/// <param name="alternate">The alternate index.</param>
		/// <param name="parallel">The parallel index.</param>
		/// <param name="rollover">The rollover index.</param>
		/// <param name="ichain">The variable name set index number must be 1-20 for Template space.</param>
		/// <param name="iphase">The construction phase index.</param>
		/// <param name="ptype">The points type.</param>
		/// <returns>
		/// 0 if any error occurs, otherwise positive value is returned.
		/// </returns>
		public static int TM_GetShapeinTemplate(int iRoad, int iRoadway, int type, int iTemplate, int lr, int iTShape, ref double vert_offset, ref double horz_offset, ref double slope, ref int iGroup, ref int iShape, ref int iPoly, ref int super, ref int clip_to, ref int ihal, ref int ival, ref int imaterial, ref int level, ref int hlocateby, ref int vlocateby, ref int alternate, ref int parallel, ref int rollover, ref int ichain, ref int iphase, ref int ptype)
		{
			// The six inputs fill slots 0 to 5, and the twenty outputs fill slots 6 to 25 in
			// parameter order. Inserting a parameter means renumbering every Get after it.
			IPCCommand cmd = new IPCCommand((int)COMMAND.TM_GETSHAPEINTEMPLATE);

			cmd.AddInt(iRoad);
			cmd.AddInt(iRoadway);
			cmd.AddInt(type);
			cmd.AddInt(iTemplate);
			cmd.AddInt(lr);
			cmd.AddInt(iTShape);
			cmd.AddDouble(vert_offset);
			cmd.AddDouble(horz_offset);
			cmd.AddDouble(slope);
			cmd.AddInt(iGroup);
			cmd.AddInt(iShape);
			cmd.AddInt(iPoly);
			cmd.AddInt(super);
			cmd.AddInt(clip_to);
			cmd.AddInt(ihal);
			cmd.AddInt(ival);
			cmd.AddInt(imaterial);
			cmd.AddInt(level);
			cmd.AddInt(hlocateby);
			cmd.AddInt(vlocateby);
			cmd.AddInt(alternate);
			cmd.AddInt(parallel);
			cmd.AddInt(rollover);
			cmd.AddInt(ichain);
			cmd.AddInt(iphase);
			cmd.AddInt(ptype);
			serviceModel.ExchangeCommand(ref cmd);
			vert_offset = cmd.GetDouble(6);
			horz_offset = cmd.GetDouble(7);
			slope = cmd.GetDouble(8);
			iGroup = cmd.GetInt(9);
			iShape = cmd.GetInt(10);
			iPoly = cmd.GetInt(11);
			super = cmd.GetInt(12);
			clip_to = cmd.GetInt(13);
			ihal = cmd.GetInt(14);
			ival = cmd.GetInt(15);
			imaterial = cmd.GetInt(16);
			level = cmd.GetInt(17);
			hlocateby = cmd.GetInt(18);
			vlocateby = cmd.GetInt(19);
			alternate = cmd.GetInt(20);
			parallel = cmd.GetInt(21);
			rollover = cmd.GetInt(22);
			ichain = cmd.GetInt(23);
			iphase = cmd.GetInt(24);
			ptype = cmd.GetInt(25);
			return cmd.GetReturnIntData();
		}
		#endregion

		#region TMO_FUNCTION_EXPORT
		/// <summary>
		/// Gets the polyline points of the road segment.
		/// </summary>
		/// <param name="linearType">Type of the linear.</param>
		/// <param name="pAlignmentPolySeg">The p alignment poly seg.</param>
		/// <param name="dStartSta">The start sta.</param>
		/// <param name="dEndSta">The end sta.</param>
		/// <param name="bHasSegment">if set to <c>true</c> [b has segment].</param>
		/// <param name="segments">The value of polyline.</param>
		public static int TMO_GetPolyline(TMFormatUnits.LinearType linearType, int pAlignmentPolySeg, double dStartSta, double dEndSta, ref bool bHasSegment, ref ProDataIPC.PRO_SEGMENT[] segments)
		{
			IPCCommand cmd = new IPCCommand((int)COMMAND.TMO_GETPOLYLINE);

			cmd.AddInt((int)linearType);
			cmd.AddInt(pAlignmentPolySeg);
			cmd.AddDouble(dStartSta);
			cmd.AddDouble(dEndSta);
			// bHasSegment is sent as a placeholder and doubles as the reply flag in slot 4.
			cmd.AddBool(bHasSegment);
			cmd.AddProSegmentArray(segments);
			serviceModel.ExchangeCommand(ref cmd);
			bHasSegment = cmd.GetBool(4);

			// segments is replaced only when slot 4 reports a segment. Otherwise the caller's
			// array, possibly null, is left as it was.
			if (bHasSegment)
			{
				segments = cmd.GetProSegmentArray(5);
			}

			return cmd.GetReturnIntData();
		}


		/// <summary>
		/// Initializes the stations.
		/// </summary>
		/// <param name="bUseTemplate">if set to <c>true</c> [b use template].</param>
		/// <param name="nRoadIndex">Index of the n road.</param>
		/// <param name="nSubRoadwaySize">Size of the n sub roadway.</param>
		/// <param name="iHal">The i hal.</param>
		/// <param name="pAlignmentPolySeg">The p alignment poly seg.</param>
		/// <param name="bHasXSection">if set to <c>true</c> [b has x section].</param>
		/// <param name="bHasTemplate">if set to <c>true</c> [b has template].</param>
		/// <param name="dStartStation">The d start station.</param>
		/// <param name="dHalStartStation">The d hal start station.</param>
		/// <param name="dEndStation">The d end station.</param>
		public static int TMO_InitStations(bool bUseTemplate, int nRoadIndex, int nSubRoadwaySize, int iHal, int pAlignmentPolySeg, ref bool bHasXSection, ref bool bHasTemplate, ref double dStartStation, ref double dHalStartStation, ref double dEndStation)
		{
			IPCCommand cmd = new IPCCommand((int)COMMAND.TMO_INITSTATIONS);

			cmd.AddBool(bUseTemplate);
			cmd.AddInt(nRoadIndex);
			cmd.AddInt(nSubRoadwaySize);
			cmd.AddInt(iHal);
			cmd.AddInt(pAlignmentPolySeg);
			cmd.AddBool(bHasXSection);
			cmd.AddBool(bHasTemplate);
			cmd.AddDouble(dStartStation);
			cmd.AddDouble(dHalStartStation);
			cmd.AddDouble(dEndStation);
			serviceModel.ExchangeCommand(ref cmd);
			// Only the first five arguments are pure inputs. The flags come back from slots 5 and
			// 6, and the stations from slots 7 to 9.
			dStartStation = cmd.GetDouble(7);
			dHalStartStation = cmd.GetDouble(8);
			dEndStation = cmd.GetDouble(9);
			bHasTemplate = cmd.GetBool(6);
			bHasXSection = cmd.GetBool(5);
			return cmd.GetReturnIntData();
		}


		/// <summary>
		/// Gets the x section.
		/// </summary>
		/// <param name="linearType">Type of the linear.</param>
		/// <param name="nHal">The n hal.</param>
		/// <param name="pAlignmentPolySeg">The p alignment poly seg.</param>
		/// <param name="dTMStation">The d TM station.</param>
		/// <param name="iTMSegment">The i TM segment.</param>
		/// <param name="bHasTemplate">if set to <c>true</c> [b has template].</param>
		/// <param name="bGradeCheck">if set to <c>true</c> [b grade check].</param>
		/// <param name="dStation">The d station.</param>
		/// <param name="stationLoc">The station loc.</param>
		/// <param name="dPlanAzimuth">The d plan azimuth.</param>
		/// <param name="xSectionLines">The x section lines.</param>
		/// <param name="xSectionSegments">The x section segments.</param>
		public static int TMO_GetXSection(TMFormatUnits.LinearType linearType, int nHal, int pAlignmentPolySeg, double dTMStation, int iTMSegment, bool bHasTemplate, bool bGradeCheck, out double dStation, out NLLocation stationLoc, out double dPlanAzimuth, out ProDataIPC.PRO_XSECTION_POLYLINE[] xSectionLines, out List<ProDataIPC.PRO_XSECTION_SEGMENT[]> xSectionSegments)
		{
			// The out parameters are read below to fill slots 7 to 13, so each must first be
			// assigned. The invalid markers are what goes over the wire.
			bool bHasXSectionLines = false;
			dStation = NLLocation.InvalidCoordinate;
			stationLoc = NLLocation.GetInvalidLoc();
			dPlanAzimuth = NLLocation.InvalidCoordinate;
			xSectionLines = null;
			// xSectionSegments is never null. It gets one entry per returned line, in line order.
			xSectionSegments = new List<ProDataIPC.PRO_XSECTION_SEGMENT[]>();
			IPCCommand cmd = new IPCCommand((int)COMMAND.TMO_GETXSECTION);

			cmd.AddInt((int)linearType);
			cmd.AddInt(nHal);
			cmd.AddInt(pAlignmentPolySeg);
			cmd.AddDouble(dTMStation);
			cmd.AddInt(iTMSegment);
			cmd.AddBool(bHasTemplate);
			cmd.AddBool(bGradeCheck);
			cmd.AddDouble(dStation);
			cmd.AddDouble(stationLoc.x);
			cmd.AddDouble(stationLoc.y);
			cmd.AddDouble(stationLoc.z);
			cmd.AddDouble(dPlanAzimuth);
			// false is only a placeholder. Slot 12 of the reply decides whether slot 13 holds
			// lines.
			cmd.AddBool(bHasXSectionLines);
			cmd.AddProXSectionPolylineArray(xSectionLines);
			serviceModel.ExchangeCommand(ref cmd);
			dStation = cmd.GetDouble(7);
			// stationLoc was sent as three separate doubles, so it is rebuilt from slots 8 to 10.
			stationLoc = new NLLocation(cmd.GetDouble(8), cmd.GetDouble(9), cmd.GetDouble(10));
			dPlanAzimuth = cmd.GetDouble(11);
			bHasXSectionLines = cmd.GetBool(12);

			if (bHasXSectionLines)
			{
				xSectionLines = cmd.GetProXSectionPolylineArray(13);
				for (int i = 0; i < xSectionLines.Length; ++i)
				{
					// A one-element placeholder fills slot 1, and the array the service returns
					// there is taken as is.
					ProDataIPC.PRO_XSECTION_SEGMENT[] Segments0 = new ProDataIPC.PRO_XSECTION_SEGMENT[1];
					Segments0[0] = new ProDataIPC.PRO_XSECTION_SEGMENT();
					// Each line's points need a second exchange that carries only the line index
					// i. It therefore refers to the lines from the exchange above, and these
					// requests stay right after it.
					IPCCommand cmdPoints = new IPCCommand((int)COMMAND.TPR_GETXSECTIONPOINTS);

					cmdPoints.AddInt(i);
					cmdPoints.AddProXSectionSegmentArray(Segments0);
					serviceModel.ExchangeCommand(ref cmdPoints);
					ProDataIPC.PRO_XSECTION_SEGMENT[] segs = cmdPoints.GetProXSectionSegmentArray(1);
					xSectionSegments.Add(segs);
				}
			}
			else
			{
				// With no lines, an empty array is returned instead of null.
				xSectionLines = new ProDataIPC.PRO_XSECTION_POLYLINE[0];
			}

			// The return value comes from the first exchange alone. The per-line point requests do
			// not affect it.
			return cmd.GetReturnIntData();
		}

		/// <summary>
		/// Gets the template segments.
		/// </summary>
		/// <param name="linearType">Type of the linear.</param>
		/// <param name="polysegId">The polyseg id.</param>
		/// <param name="segmentLists">The segment lists.</param>
		public static bool TMO_GetTemplateSegments(TMFormatUnits.LinearType linearType, int polysegId, ref List<List<NLLocation>> segmentLists)
		{
			// When the service reports zero or fewer segments, this returns false and leaves
			// segmentLists untouched, possibly null. Otherwise the list is replaced by a new one
			// with one entry per segment.
			IPCCommand cmd = new IPCCommand((int)COMMAND.GET_TEMPLATE_HORIZONTAL_SEGMENTS);
			int numSegments = 0;
			cmd.AddInt((int)linearType);
			cmd.AddInt(polysegId);
			// numSegments is a placeholder for slot 2, where the count comes back.
			cmd.AddInt(numSegments);
			serviceModel.ExchangeCommand(ref cmd);
			numSegments = cmd.GetInt(2);
			if (numSegments <= 0)
			{
				return false;
			}
			segmentLists = new List<List<NLLocation>>();
			for (int i = 0; i < numSegments; ++i)
			{
				PRO_LOCATION[] buffer = new PRO_LOCATION[0];
				// Each point array is requested by index i alone, so these requests rely on the
				// count query just before them.
				IPCCommand cmdPointList = new IPCCommand((int)COMMAND.GET_TMO_POINT_ARRAY);
				cmdPointList.AddInt(i);
				cmdPointList.AddLocationArray(buffer);
				serviceModel.ExchangeCommand(ref cmdPointList);
				buffer = cmdPointList.GetLocationArray(1);
				List<NLLocation> list = new List<NLLocation>();
				for (int j = 0; j < buffer.Length; ++j)
				{
					// Components are copied unchanged, so a Z holding NLLocation.InvalidCoordinate
					// keeps that value in the list.
					list.Add(new NLLocation(buffer[j].X, buffer[j].Y, buffer[j].Z));
				}
				segmentLists.Add(list);
			}
			return true;
		}
		#endregion
	}
}
