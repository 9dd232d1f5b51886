/*
 * List of linework entities with NFF save, load and text dump. Loading reads each header byte,
 * creates the entity for its type through NFFGlobals and hands the rest of the element to that
 * entity. Saving writes each entity and then the end marker that loading stops at.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TTMLib;
using SVxConverter.NFF.Types;

namespace SVxConverter.NFF.Linework
{
	public class TNFFLineWorkEntityList : List<TNFFLineWorkEntity>
	{
		/// <summary>
		/// Protected so that instances come from Create.
		/// </summary>
		protected TNFFLineWorkEntityList()
		{
		}

		public static TNFFLineWorkEntityList Create()
		{
			return new TNFFLineWorkEntityList();
		}

		/// <summary>
		/// Writes each entity, then the end element marker.
		/// </summary>
		public void SaveToNFFStream(Stream stream, int OriginX, int OriginY, TNFFFileVersions FileVersion)
		{
			foreach (var entity in this)
				entity.SaveToNFFStream(stream, OriginX, OriginY, FileVersion);
			StreamHelper.WriteByteToStream(stream, (byte)TNFFLineWorkElementType.kNFFLineworkEndElement);
		}

		/// <summary>
		/// Reads entities up to the end element marker or the end position.
		/// </summary>
		public void LoadFromNFFStream(Stream stream, int EndPosition, int OriginX, int OriginY, TNFFFileVersions FileVersion)
		{
			while (stream.Position < EndPosition)
			{
				byte header = StreamHelper.ReadByteFromStream(stream);
				var elementType = (TNFFLineWorkElementType)(header & 0x0F);
				if (elementType == TNFFLineWorkElementType.kNFFLineworkEndElement)
					break;
				TNFFLineWorkEntity entity = NFFGlobals.CreateLineworkEntity(elementType);
				// The whole header byte is stored before the body is read, so the entity's Is3D
				// and IsCrossSloped already see the flags that decide which fields follow.
				entity.HeaderFlags = header;
				entity.LoadFromNFFStream(stream, OriginX, OriginY, (header & NFFConstants.kNFFHasGuidanceID) != 0, FileVersion);
				Add(entity);
			}
		}

		public void DumpToText(TTextDumpStream stream, int OriginX, int OriginY)
		{
			stream.WriteLine("{0} Count {1}", GetType().Name, Count);
			foreach (var entity in this)
				entity.DumpToText(stream, OriginX, OriginY);
		}
	}
}
