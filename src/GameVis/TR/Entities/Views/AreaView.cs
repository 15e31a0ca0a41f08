/*
 * View for an area entity. Initialize instantiates the prefab named by the view data from the
 * Game/Areas path and parents it under this view with zero local position, unit scale and no
 * rotation. SetPos moves the whole view in world space.
 */
using ClientFramework.App;
using Games.TR.Data;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.TR.Entities.Views
{
    public class AreaView : EntityView
    {
        private string _prefabId;
        private GameObject _prefabGO;

        public void Initialize(Games.TR.Data.Static.EntityViewData viewData, int playerId)
        {
            // Nothing is instantiated when the inherited Initialize returns false.
            if (!Initialize()) return;

            _prefabId = viewData.prefab;

            var prefab = GameObject.Instantiate(PrefabCache.Instance.GetPrefab("Game/Areas/" + _prefabId));
            prefab.name = "Prefab";
            prefab.transform.SetParent(transform, false);
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.localScale = Vector3.one;
            prefab.transform.localRotation = Quaternion.identity;
        }

        public void SetPos(Vector3 pos)
        {
            transform.position = pos;
        }

        public override void Dispose()
        {
            if (isDisposed) return;

            if (_prefabGO != null)
            {
                GameObject.Destroy(_prefabGO);
                _prefabGO = null;
            }

            base.Dispose();
        }
    }
}
