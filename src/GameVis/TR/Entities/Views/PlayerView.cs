/*
 * View for a player avatar. Initialize takes a pooled instance of the prefab under Game/Units,
 * resets its local transform under this view, and turns the view by team. Dispose gives the
 * instance back to the pool under the same path.
 */
using System.Linq;
using ClientFramework.App;
using Games.TR.Data;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.TR.Entities.Views
{
    public class PlayerView : EntityView
    {
        private string _prefabId;
        private GameObject _prefabGO;

        public void Initialize(string prefabId, TeamId teamId)
        {
            if (!Initialize()) return;

            _prefabId = prefabId;
            _prefabGO = PrefabObjectPool.Take("Game/Units/" + _prefabId);
            _prefabGO.transform.SetParent(transform, false);
            _prefabGO.transform.localPosition = Vector3.zero;
            _prefabGO.transform.localScale = Vector3.one;
            _prefabGO.transform.localRotation = Quaternion.identity;

            // Team A keeps the default facing; any other team is turned 180 degrees about the
            // vertical axis.
            transform.localRotation = Quaternion.Euler(0, teamId == TeamId.TeamA ? 0 : 180, 0);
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
                PrefabObjectPool.Release("Game/Units/" + _prefabId, _prefabGO);
                _prefabGO = null;
            }

            base.Dispose();
        }
    }
}
