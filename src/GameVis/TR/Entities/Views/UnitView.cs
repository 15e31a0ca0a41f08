/*
 * View for a unit or building. Initialize takes a pooled instance of the prefab named in the
 * unit's view data and resets its local transform under this view. It then sets the view's facing
 * by unit type and team. Dispose returns the instance to the pool under the same Game/Units path,
 * so both paths must match.
 */
using System.Linq;
using ClientFramework.App;
using Games.TR.Data;
using Games.TR.Data.Static.Entities;
using UnityEngine;
using UnityEngine.UI;
using UnitViewData = Games.TR.Data.Static.UnitViewData;

namespace GameVis.TR.Entities.Views
{
    public class UnitView : EntityView
    {
        private string _prefabId;
        private GameObject _prefabGO;

        public void Initialize(UnitEntityTemplate unitTemplate, UnitViewData unitViewData, TeamId teamId)
        {
            if (!Initialize()) return;

            _prefabId = unitViewData.prefab;

            _prefabGO = PrefabObjectPool.Take("Game/Units/" + _prefabId);
            _prefabGO.transform.SetParent(transform, false);
            _prefabGO.transform.localPosition = Vector3.zero;
            _prefabGO.transform.localScale = Vector3.one;
            _prefabGO.transform.localRotation = Quaternion.identity;
            
            // Buildings are turned a quarter turn, -90 degrees for team A and 90 otherwise; other
            // units use 0 for team A and 180 otherwise.
            if (unitTemplate.unitType == UnitType.Building)
            {
                transform.localRotation = Quaternion.Euler(0, teamId == TeamId.TeamA ? -90 : 90, 0);
            }
            else
            {
                transform.localRotation = Quaternion.Euler(0, teamId == TeamId.TeamA ? 0 : 180, 0);
            }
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
