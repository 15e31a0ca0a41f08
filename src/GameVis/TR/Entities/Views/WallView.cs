/*
 * View for a wall: a Unity cube primitive under this view, stretched along x to the given width,
 * which Dispose destroys.
 */
using ClientFramework.App;
using Games.TR.Data.Static.Entities;
using GameVis.TR.Components;
using UnityEngine;
using UnitViewData = Games.TR.Data.Static.UnitViewData;

namespace GameVis.TR.Entities.Views
{
    public class WallView : EntityView
    {
        private GameObject _go;

        public void Initialize(int width)
        {
            _go = GameObject.CreatePrimitive(PrimitiveType.Cube);
            _go.name = "Prefab";
            _go.transform.SetParent(transform, false);
            // Only x is scaled, so a width of 12 gives a 12 by 1 by 1 box.
            _go.transform.localScale = new Vector3(width, 1, 1);
        }

        public void SetPos(Vector3 pos)
        {
            transform.position = pos;
        }

        public override void Dispose()
        {
            if (isDisposed) return;

            if (_go != null)
            {
                GameObject.Destroy(_go);
                _go = null;
            }

            base.Dispose();
        }
    }
}
