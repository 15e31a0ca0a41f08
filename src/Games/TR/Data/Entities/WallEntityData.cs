/*
 * Wall entity with a cell position and health but no template. The constructor marks it as a wall,
 * and cloning runs the EntityData copy before the wall fields.
 */
using System;
using ProtoBuf;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data.Entities
{
    [ProtoContract]
    public class WallEntityData : EntityData
    {
        [ProtoMember(1)] public CellPoint pos;
        [ProtoMember(2)] public int health;

        public WallEntityData()
        {
            entityType = EntityType.Wall;
        }

        public override EntityData MakeClone()
        {
            var clone = new WallEntityData();
            CopyParametersTo(clone);
            return (clone);
        }

        protected override void CopyParametersTo(EntityData target)
        {
            base.CopyParametersTo(target);

            var result = (WallEntityData)target;
            // The cloned cell keeps the copy independent of the source wall.
            result.pos = pos.MakeClone();
            result.health = health;
        }

        public override string ToString()
        {
            return String.Format("[WallEntityData id={0} playerId={1}]", id, playerId);
        }
    }
}
