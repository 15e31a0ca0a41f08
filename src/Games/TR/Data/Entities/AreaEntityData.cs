/*
 * Entity for an area placed on the map from a template, with a cell and a lifetime. It extends
 * EntityData, sets its type in the constructor and adds its own fields to the shared clone chain.
 */
using System;
using ProtoBuf;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data.Entities
{
    [ProtoContract]
    public class AreaEntityData : EntityData
    {
        [ProtoMember(1)] public string template;
        [ProtoMember(2)] public CellPoint pos;
        [ProtoMember(3)] public int lifetime;

        public AreaEntityData()
        {
            // Setting the discriminator here means every new instance reports Area without the
            // caller assigning it.
            entityType = EntityType.Area;
        }

        public override EntityData MakeClone()
        {
            var clone = new AreaEntityData();
            CopyParametersTo(clone);
            return (clone);
        }

        protected override void CopyParametersTo(EntityData target)
        {
            base.CopyParametersTo(target);

            var result = (AreaEntityData)target;
            result.template = template;
            // The position is cloned, so the copy does not share its cell with the source area.
            result.pos = pos.MakeClone();
            result.lifetime = lifetime;
        }

        public override string ToString()
        {
            return String.Format("[AreaEntityData id={0} playerId={1} template={2}]", id, playerId, template);
        }
    }
}
