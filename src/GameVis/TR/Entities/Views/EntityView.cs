/*
 * Shared base type for entity views; it adds no members to PumpBehaviour.
 */
using ClientFramework;
using Games.TR.Data.Static;
using GameVis.TR.Components;
using UnityEngine;

namespace GameVis.TR.Entities.Views
{
    public class EntityView : PumpBehaviour
    {
    }
}
