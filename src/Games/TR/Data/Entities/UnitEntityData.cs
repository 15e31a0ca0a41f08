/*
 * Entity for a unit made from a template, with a cell position and health. The constructor marks
 * it as a unit, and the clone methods run the EntityData copy before copying these fields.
 */
using System;
using ProtoBuf;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data.Entities
{
    [ProtoContract]
    public class UnitEntityData : EntityData
    {
        [ProtoMember(1)] public string template;
        [ProtoMember(2)] public CellPoint pos;
        [ProtoMember(3)] public int health;

        public UnitEntityData()
        {
            // New instances report Unit without the caller setting the discriminator.
            entityType = EntityType.Unit;
        }

        public override EntityData MakeClone()
        {
            var clone = new UnitEntityData();
            CopyParametersTo(clone);
            return (clone);
        }

        protected override void CopyParametersTo(EntityData target)
        {
            base.CopyParametersTo(target);

            var result = (UnitEntityData)target;
            result.template = template;
            // The position is cloned rather than shared, so moving the copy leaves the source unit
            // in place.
            result.pos = pos.MakeClone();
            result.health = health;
        }

        public override string ToString()
        {
            // Health and position are not printed.
            return String.Format("[UnitEntityData id={0} playerId={1} template={2}]", id, playerId, template);
        }
    }
}
