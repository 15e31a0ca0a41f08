/*
 * Serializable map description: a flat array of typed cells, the map dimensions, named key points,
 * territories and camera positions, plus board and screen strings. MakeClone deep-copies every
 * part. GetCell maps a grid coordinate to the flat array with bounds checking.
 */
using System;
using System.Collections.Generic;
using Framework.GameCore.Data;
using Games.TR.Core;
using ProtoBuf;

namespace Games.TR.Data.Static
{
    [Serializable, ProtoContract]
	public class RealPositionData {
		[ProtoMember(1)]
		public float x;
		[ProtoMember(2)]
		public float y;
		[ProtoMember(3)]
		public float z;
		[ProtoMember(4)]
		public float rotX;
		[ProtoMember(5)]
		public float rotY;
		[ProtoMember(6)]
		public float rotZ;

		public RealPositionData() {
		}

		public RealPositionData MakeClone() {
			return new RealPositionData() { x = x, y = y, z = z, rotX = rotX, rotY = rotY, rotZ = rotZ, };
		}

		public override string ToString() {
			return $"[RealPositionData pos={x},{y},{z} rot={rotX},{rotY},{rotZ}]";
		}
	}

	[Serializable, ProtoContract]
	public class CellData
    {
	    [ProtoMember(1)]
		public int x;
		[ProtoMember(2)]
		public int z;
		[ProtoMember(3)]
		public CellType type;

		public CellData() {
		}

		public CellData MakeClone() {
			return new CellData() { x = x, z = z, type = type };
		}
	}

	[Serializable, ProtoContract]
	public class MapData
    {
	    [ProtoMember(1)]
		public string id;

	    [ProtoMember(2)]
		public CellData[] cells;
		[ProtoMember(3)]
		public int width;
		[ProtoMember(4)]
		public int length;

		[ProtoMember(5)]
		public Dictionary<string, CellPoint> keyPoints;
		[ProtoMember(6)]
		public Dictionary<string, CellRect> territories;
		[ProtoMember(7)]
		public Dictionary<string, RealPositionData> cameraPoints;

		[ProtoMember(8)]
		public string board;
		[ProtoMember(9)]
		public string screen;

		public MapData() {
		}

		/// <summary>
		/// A collection that is null in the source stays null in the clone. A non-null collection
		/// is rebuilt, and each element is cloned through its own MakeClone, so no cell, point,
		/// rectangle or camera entry is shared. cells must not contain null entries, since each
		/// entry is cloned directly.
		/// </summary>
		public MapData MakeClone() {
			var result = new MapData();
			result.id = id;
			result.width = width;
			result.length = length;
			if (cells != null) {
				var count = cells.Length;
				result.cells = new CellData[count];
				for (int i = 0; i < count; i++) {
					result.cells[i] = cells[i].MakeClone();
				}
			}

			if (keyPoints != null) {
				result.keyPoints = new Dictionary<string, CellPoint>();
				foreach (var pair in keyPoints) {
					result.keyPoints.Add(pair.Key, pair.Value.MakeClone());
				}
			}

			if (territories != null) {
				result.territories = new Dictionary<string, CellRect>();
				foreach (var pair in territories) {
					result.territories.Add(pair.Key, pair.Value.MakeClone());
				}
			}

			if (cameraPoints != null) {
				result.cameraPoints = new Dictionary<string, RealPositionData>();
				foreach (var pair in cameraPoints) {
					result.cameraPoints.Add(pair.Key, pair.Value.MakeClone());
				}
			}

			result.board = board;
			result.screen = screen;

			return result;
		}

		public CellData GetCell(CellPoint pos) {
			return GetCell(pos.x, pos.z);
		}

		/// <summary>
		/// Cells are stored row by row along x: with width 10, cell (3, 2) is at index 3 + 2 × 10 =
		/// 23. Coordinates outside 0..width-1 or 0..length-1 return null instead of throwing, so
		/// cells must hold width × length entries in this order.
		/// </summary>
		public CellData GetCell(int x, int z) {
			if (x < 0 || x >= width || z < 0 || z >= length) {
				return null;
			}

			return cells[x + z * width];
		}
	}
}
