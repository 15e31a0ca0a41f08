 /*
  * Measures the gap in cells between two entities, or from an entity to a cell, by dispatching on
  * the type of body component. Unit bodies use the Euclidean distance between centres minus half
  * their sizes. Walls count only the z offset, since a wall spans the board's width. Unit results
  * are floored and clamped to zero.
  */
 using System;
 using Framework.GameCore.Data;
 using Games.TR.Core.Pathfinders.Helpers;
 using Games.TR.Sim.Components;
 using Games.TR.Sim.Entities;
 
 namespace Games.TR.Sim
 {
     public static class EntityUtils
     {
         #region ==================== Distance ====================

         /// <summary>
         /// Both entities need a body. Unit-unit and unit-wall pairs are supported in either order,
         /// with the wall-unit case swapping its arguments; wall-wall pairs and other body types
         /// throw.
         /// </summary>
         public static int GetDistance(Entity fromEntity, Entity toEntity)
         {
             var fromBody = fromEntity.GetComponent<BodyComponent>(EntityComponentType.BodyComponent);
             var toBody = toEntity.GetComponent<BodyComponent>(EntityComponentType.BodyComponent);

             if (fromBody == null || toBody == null)
             {
                 throw new Exception("GetDistance (" + fromBody + "," + toBody + ")");
             }

             //units

             if (fromBody is UnitBodyComponent && toBody is UnitBodyComponent)
             {
                 return GetDistance((UnitBodyComponent)fromBody, (UnitBodyComponent)toBody);
             }

             if (fromBody is UnitBodyComponent && toBody is WallBodyComponent)
             {
                 return GetDistance((UnitBodyComponent)fromBody, (WallBodyComponent)toBody);
             }

             if (fromBody is WallBodyComponent && toBody is UnitBodyComponent)
             {
                 return GetDistance((UnitBodyComponent)toBody, (WallBodyComponent)fromBody);
             }

             throw new Exception("GetDistance (" + fromBody + "," + toBody + ")");
         }

         /// <summary>
         /// Supports unit and wall bodies; any other body type throws.
         /// </summary>
         public static int GetDistance(Entity fromEntity, CellPoint toPoint)
         {
             var fromBody = fromEntity.GetComponent<BodyComponent>(EntityComponentType.BodyComponent);

             if (fromBody is UnitBodyComponent)
             {
                 return GetDistance((UnitBodyComponent)fromBody, toPoint);
             }

             if (fromBody is WallBodyComponent)
             {
                 return GetDistance((WallBodyComponent)fromBody, toPoint);
             }

             throw new Exception(fromBody.GetType().Name);
         }

         /// <summary>
         /// Units at (0,0) and (3,4) are 5 apart. With sizes 1 and 1 the gap is floor(5 - 1) = 4,
         /// with sizes 3 and 3 it is 2, and overlapping bodies give 0.
         /// </summary>
         private static int GetDistance(UnitBodyComponent fromBody, UnitBodyComponent toBody)
         {
             //only for square bodies (floor of square side)
             var distance = (int)Math.Floor(
                 HeuristicHelper.RealEuclideanDistance(fromBody.pos.x, fromBody.pos.z, toBody.pos.x, toBody.pos.z)
                 - 0.5f * (fromBody.size + toBody.size));

             return Math.Max(0, distance);
         }

         /// <summary>
         /// Only the z offset counts, reduced by the unit's half-size beyond its centre cell: a
         /// size 3 unit at z 5 and a wall at z 0 give floor(5 - 1) = 4.
         /// </summary>
         private static int GetDistance(UnitBodyComponent fromBody, WallBodyComponent toBody)
         {
             var distance = (int)Math.Floor(Math.Abs(fromBody.pos.z - toBody.pos.z) - 0.5f * (fromBody.size - 1));

             return Math.Max(0, distance);
         }

         /// <summary>
         /// Like the unit pair, but the point has no size: a size 3 unit at (0,0) measured to cell
         /// (3,4) gives floor(5 - 1) = 4.
         /// </summary>
         private static int GetDistance(UnitBodyComponent fromBody, CellPoint toPoint)
         {
             //only for square bodies (floor of square side)
             var distance = (int)Math.Floor(
                 HeuristicHelper.RealEuclideanDistance(fromBody.pos.x, fromBody.pos.z, toPoint.x, toPoint.z) 
                 - 0.5f * (fromBody.size - 1));

             return Math.Max(0, distance);
         }

         private static int GetDistance(WallBodyComponent fromBody, CellPoint toPoint)
         {
             return Math.Abs(fromBody.pos.z - toPoint.z);
         }

         #endregion
     }
 }
