/*
 * Base record for an effect attached to an entity, holding its own id and the entity id.
 * Subclasses override both virtual methods to extend the copy.
 */
using System;
using ProtoBuf;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data.Effects
{
    [ProtoContract]
    public class EffectData
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int entityId;

        public EffectData()
        {
        }

        public virtual EffectData MakeClone()
        {
            var clone = new EffectData();
            CopyParametersTo(clone);
            return clone;
        }

        protected virtual void CopyParametersTo(EffectData target)
        {
            var result = target;
            result.id = id;
            result.entityId = entityId;
        }

        public override string ToString()
        {
            // The argument order puts entityId before id, so an effect with id 3 on entity 7
            // prints "[EffectData(EffectData) 7.3]".
            return String.Format("[EffectData({0}) {2}.{1}]", GetType().Name, id, entityId);
        }
    }
}
