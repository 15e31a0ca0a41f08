/*
 * Holds the common state of every map entity: type, id, owner player, team, current action and
 * effects. The three entity subtypes are registered for polymorphic serialization, and each
 * subclass extends CopyParametersTo by calling the base first.
 */
using System.Collections.Generic;
using ProtoBuf;
using Games.TR.Data.Actions;
using Games.TR.Data.Effects;
using ProtoBuf.Meta;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data.Entities
{
	[ProtoContract]
	[ProtoInclude(1001, typeof (UnitEntityData))]
	[ProtoInclude(1002, typeof (AreaEntityData))]
	[ProtoInclude(1003, typeof (WallEntityData))]
	public class EntityData
	{
		[ProtoMember(1)] public EntityType entityType;

		[ProtoMember(2)] public int id;

		[ProtoMember(3)] public int playerId;

		[ProtoMember(4)] public TeamId teamId;

		[ProtoMember(5)] public ActionData currentAction;

		[ProtoMember(6)] public List<EffectData> effects;

		public EntityData()
		{
		}

		public virtual EntityData MakeClone()
		{
			var clone = new EntityData();
			CopyParametersTo(clone);
			return (clone);
		}

		protected virtual void CopyParametersTo(EntityData target)
		{
			var result = target;
			result.entityType = entityType;
			result.id = id;
			result.playerId = playerId;
			result.teamId = teamId;
			if (currentAction != null)
				result.currentAction = currentAction.MakeClone();
			if (effects != null)
			{
				result.effects = new List<EffectData>();
				// Each effect is cloned through its virtual MakeClone, so any effect subtype that
				// overrides it keeps its type in the copy.
				foreach (var e in effects)
				{
					result.effects.Add(e.MakeClone());
				}
			}
		}
	}
}
