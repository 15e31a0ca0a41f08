/*
 * Draws a map's cells as editor gizmo outlines and loads map data from resources. When a gizmo
 * mode other than None is selected and mapData is set, OnDrawGizmos walks every cell of the
 * width-by-length grid and picks a color by cell type. It turns each cell's four corners into
 * world positions through RawMapPositionToGlobal and joins them with DrawGizmosPolygon. LoadMap is
 * static and separate from the drawing; TRApplication uses it to fill its map table.
 */
using System.Collections.Generic;
using Games.TR.Data;
using Games.TR.Data.Static;
using Framework.Common;
using GameVis.TR;
using UnityEngine;

namespace App
{
    public class MapGenerator: MonoBehaviour
    {
        public enum GizmoType
        {
            None        = 0,
            CellType    = 1
        }
        public GizmoType gizmoType;
        public string mapId;
        public string board;
        public string screen;
        public MapData mapData;
        private static float GizmoTransparency = 0.25f;
        /// <summary>
        /// Colors per cell type, all with the same alpha. Only three types have entries, so drawing
        /// in CellType mode expects every cell's type to be one of them; the dictionary indexer
        /// throws KeyNotFoundException for any other.
        /// </summary>
        private static Dictionary<CellType, Color> CellTypeColors = new Dictionary<CellType, Color>()
                                                                        {
                                                                            {CellType.Height, new Color(1f, 0f, 0f, GizmoTransparency)},
                                                                            {CellType.WalkArea, new Color(0f, 1f, 0f, GizmoTransparency)},
                                                                            {CellType.Portal, new Color(0f, 0f, 1f, GizmoTransparency)}
                                                                        };
        [ExecuteInEditMode]
        public void OnDrawGizmos()
        {
            if(gizmoType == GizmoType.None || mapData == null)
            {
                return;
            }
            // wireframe cube around, does not actually display
            var temp = Gizmos.matrix;
            Gizmos.matrix = Matrix4x4.identity;
            Gizmos.DrawWireCube(Vector3.zero, Vector3.zero);
            Gizmos.matrix = temp;
            // the actual map
            var points = new Vector3[4];
            // Rows run along length (z) and columns along width (x). Cell (i, j) is the quad with
            // corners (i, j), (i+1, j), (i+1, j+1), (i, j+1), so a 3-by-2 map draws 6 quads.
            for(int j = 0; j < mapData.length; j++)
            {
                for(int i = 0; i < mapData.width; i++)
                {
                    var cellData = mapData.GetCell(i, j);
                    if(gizmoType == GizmoType.CellType)
                    {
                        Gizmos.color = CellTypeColors[cellData.type];
                    }
                    points[0] = RawMapPositionToGlobal(i , j);
                    points[1] = RawMapPositionToGlobal(i + 1, j);
                    points[2] = RawMapPositionToGlobal(i + 1, j + 1);
                    points[3] = RawMapPositionToGlobal(i, j + 1);
                    DrawGizmosPolygon(points);
                }
            }
        }
        /// <summary>
        /// Lifts the grid point given by VisUtils.PointToVector3 by 0.01 units, so the outlines sit
        /// just above height zero.
        /// </summary>
        private Vector3 RawMapPositionToGlobal(int x, int z)
        {
            return VisUtils.PointToVector3(x , z, mapData.width, mapData.length) + new Vector3(0, 0.01f, 0);
        }
        private void DrawGizmosPolygon(Vector3[] points)
        {
            for(int i = 0; i < points.Length; i++)
            {
                // The modulo closes the outline: with four points the last pass joins points[3]
                // back to points[0].
                Gizmos.DrawLine(points[i], points[(i+1) % points.Length]);
            }
        }
        /// <summary>
        /// Loads the TextAsset at Resources path Data/Maps/&lt;mapId&gt; and deserializes its bytes
        /// as a MapData. If no such asset exists, Resources.Load returns null and reading bytes
        /// throws.
        /// </summary>
        public static MapData LoadMap(string mapId)
        {
            var asset = Resources.Load<TextAsset>("Data/Maps/" + mapId);
            return ProtobufUtils.DeserializeObject<MapData>(asset.bytes);
        }
    }
}
