/*
 * Finishes a spawn. When the action completes, the entity already in the visualization under the
 * spawned data's id is initialized from that data; if it is missing, the method throws rather than
 * skipping it.
 */
using GameVis.TR.Entities;
using Games.TR.Data.Actions;

namespace GameVis.TR.Actions {
    public class SpawnAction : EntityAction {
        public SpawnAction() {
        }

        protected override void CompleteAction() {
            var spawnActionData = (SpawnActionData)_actionData;

            var newEntityId = spawnActionData.newEntity.id;

            if(_entity.gameVisualization.entities.ContainsKey(newEntityId) == false) {
                throw new System.Exception("Entity " + newEntityId + " not exists");
            }

            var entity = _entity.gameVisualization.entities[newEntityId];
            entity.Initialize(spawnActionData.newEntity);

            base.CompleteAction();
        }
    }
}
