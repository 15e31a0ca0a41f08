/*
 * Helpers for the visual layer: turning transforms into position records, mapping grid cells to
 * world coordinates and back, formatting durations, and drawing lines with immediate-mode GUI. The
 * grid mapping centers the map on the world origin. Line drawing reuses one solid texture per
 * color from a static cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Framework.Common;
using Framework.GameCore.Data;
using ClientFramework.App;
using ClientFramework.UI;
using App.Data;
using Games.TR.Data;
using Games.TR.Data.Static;
using Games.TR.Sim;


namespace GameVis.TR
{
    public static class VisUtils
    {
        /// <summary>
        /// Holds one 1x1 texture per color, created on first use and kept for reuse.
        /// </summary>
        static Dictionary<Color, Texture2D> _lineTextures = new Dictionary<Color, Texture2D>();

        public static RealPositionData GetRealPositionData(Vector3 position, Quaternion rotation)
        {
            // Rotation is stored as Unity Euler angles in degrees.
            return new RealPositionData
            {
                x = position.x,
                y = position.y,
                z = position.z,
                rotX = rotation.eulerAngles.x,
                rotY = rotation.eulerAngles.y,
                rotZ = rotation.eulerAngles.z,
            };
        }

        public static Vector3 PointToVector3(float x, float z, int mapWidth, int mapLength)
        {
            // Returns the cell center with the map centered on the origin, e.g. width 10 maps x 0
            // to -4.5 and x 9 to 4.5.
            return new Vector3(0.5f + x - mapWidth * 0.5f, 0f, 0.5f + z - mapLength * 0.5f);
        }

        public static CellPoint Vector3ToPoint(Vector3 vecPoint, int mapWidth, int mapLength)
        {
            // Inverse of PointToVector3 that rounds to the nearest cell, e.g. width 10 maps -4.5
            // back to 0.
            return new CellPoint((int)Math.Round(vecPoint.x + mapWidth * 0.5f - 0.5f), (int)Math.Round(vecPoint.z + mapLength * 0.5f - 0.5f));
        }

        public static string FormatTime(int totalSeconds)
        {
            var tSpan = TimeSpan.FromSeconds(totalSeconds);
            int days = (int)Math.Floor(tSpan.TotalDays);
            int hours = (int)Math.Floor((double)tSpan.Hours);
            int minutes = (int)Math.Floor((double)tSpan.Minutes);
            int seconds = (int)Math.Floor((double)tSpan.Seconds);

            // Examples: 0 gives 00:00, 45 gives 00:45, 125 gives 02:05, 3700 gives 1:1 and 90000
            // gives 1:1, since only the minute and second branches pad digits.
            string str = string.Empty;
            if (totalSeconds == 0)
            {
                return "00:00";
            }
            else if (days > 0)
            {
                str = string.Format("{0}:{1}", days, hours);
            }
            else if (hours > 0)
            {
                str = string.Format("{0}:{1}", hours, minutes);
            }
            else if (minutes > 0)
            {
                str = string.Format("{0}:{1}", minutes.ToString("00"), seconds.ToString("00"));
            }
            else
            {
                str = "00:" + seconds.ToString("00");
            }

            return str;
        }

        public static void DrawLineGUI(Vector2 start, Vector2 end, int width, Color color)
        {

            var diff = end - start;
            // Atan covers only -90 to 90 degrees, so lines pointing left add 180.
            float angle = 180.0f / Mathf.PI * Mathf.Atan(diff.y / diff.x);
            if (diff.x < 0)
                angle += 180.0f;

            var widthCenter = (int)Mathf.Ceil((float)(width / 2));
            // Rotates the GUI matrix around the start point and draws an unrotated strip of the
            // line's length, centered vertically on the start. It then rotates back so later GUI
            // calls are unaffected.
            GUIUtility.RotateAroundPivot(angle, start);
            GUI.DrawTexture(new Rect(start.x, start.y - widthCenter, diff.magnitude, width), GetLineTexture(color));
            GUIUtility.RotateAroundPivot(-angle, start);
        }

        private static Texture2D GetLineTexture(Color color)
        {
            if (_lineTextures.ContainsKey(color) == false)
            {
                var texture = new Texture2D(1, 1);
                texture.SetPixel(0, 0, color);
                texture.wrapMode = TextureWrapMode.Repeat;
                texture.Apply();
                _lineTextures.Add(color, texture);
            }
            return _lineTextures[color];
        }
    }
}
