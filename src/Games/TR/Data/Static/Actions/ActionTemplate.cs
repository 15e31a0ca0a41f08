/*
 * Defines the serializable action templates that cards, effects and units carry. An abstract base
 * holds the action type and duration, and each action kind has a subclass that sets its type in
 * the constructor. Cloning follows one pattern: MakeClone creates a fresh instance of the concrete
 * class and calls CopyParametersTo. Each override of CopyParametersTo runs the base copy first and
 * then copies its own fields, so the clone is independent of its source.
 */
using Games.TR.Data.Static.Entities;
using ProtoBuf;
using Games.TR.Core;

namespace Games.TR.Data.Static.Actions {
	[ProtoContract]
	public abstract class ActionTemplate {
		[ProtoMember(1)]
		public EntityActionType type;
		[ProtoMember(2)]
		public int duration;

		/// <summary>
		/// Each subclass must return a new instance of its own type, because CardTemplate,
		/// EffectTemplate and the entity templates rely on this for deep copies.
		/// </summary>
		public abstract ActionTemplate MakeClone();

		/// <summary>
		/// target must be the same concrete type as this object, since each override casts it with
		/// as and then writes to it.
		/// </summary>
		protected virtual void CopyParametersTo(ActionTemplate target) {
			ActionTemplate dst = target as ActionTemplate;
			dst.type = type;
			dst.duration = duration;
		}
	}

	[ProtoContract]
	public class AddEffectActionTemplate : ActionTemplate {
		[ProtoMember(1)]
		public EffectTemplate effectTemplate;
		[ProtoMember(2)]
		public byte targetMask;
		[ProtoMember(3)]
		public int areaSize;

		/// <summary>
		/// CopyParametersTo overwrites this type with the source's type during cloning, so a clone
		/// keeps whatever type its source holds.
		/// </summary>
		public AddEffectActionTemplate() {
			this.type = EntityActionType.AddEffect;
		}

		public override ActionTemplate MakeClone() {
			var result = new AddEffectActionTemplate();
			CopyParametersTo(result);
			return result;
		}

		protected override void CopyParametersTo(ActionTemplate target) {
			base.CopyParametersTo(target);
			AddEffectActionTemplate dst = target as AddEffectActionTemplate;
			// Deep-copies the nested effect, which in turn clones its own action. effectTemplate
			// must be set before cloning, since MakeClone is called on it directly.
			dst.effectTemplate = effectTemplate.MakeClone();
			dst.targetMask = targetMask;
			dst.areaSize = areaSize;
		}
	}

	[ProtoContract]
	public class HealAllyActionTemplate : ActionTemplate {
		[ProtoMember(1)]
		public int hitpoints;
		[ProtoMember(2)]
		public int areaSize = 0;

		public HealAllyActionTemplate() {
			this.type = EntityActionType.HealAlly;
		}

		public override ActionTemplate MakeClone() {
			var result = new HealAllyActionTemplate();
			CopyParametersTo(result);
			return result;
		}

		protected override void CopyParametersTo(ActionTemplate target) {
			base.CopyParametersTo(target);
			HealAllyActionTemplate dst = target as HealAllyActionTemplate;
			dst.hitpoints = hitpoints;
			dst.areaSize = areaSize;
		}
	}

	[ProtoContract]
	public class HealSelfActionTemplate : ActionTemplate {
		[ProtoMember(1)]
		public int hitpoints;

		public HealSelfActionTemplate() {
			this.type = EntityActionType.HealSelf;
		}

		public override ActionTemplate MakeClone() {
			var result = new HealSelfActionTemplate();
			CopyParametersTo(result);
			return result;
		}

		protected override void CopyParametersTo(ActionTemplate target) {
			base.CopyParametersTo(target);
			HealSelfActionTemplate dst = target as HealSelfActionTemplate;
			dst.hitpoints = hitpoints;
		}
	}

	[ProtoContract]
	public class HitActionTemplate : ActionTemplate {
		[ProtoMember(1)]
		public HitType hitType;
		[ProtoMember(2)]
		public int hitpoints;
		[ProtoMember(3)]
		public int areaSize;

		public HitActionTemplate() {
			this.type = EntityActionType.Hit;
		}

		public override ActionTemplate MakeClone() {
			var result = new HitActionTemplate();
			CopyParametersTo(result);
			return result;
		}

		protected override void CopyParametersTo(ActionTemplate target) {
			base.CopyParametersTo(target);
			HitActionTemplate dst = target as HitActionTemplate;
			dst.hitType = hitType;
			dst.hitpoints = hitpoints;
			dst.areaSize = areaSize;
		}
	}

	[ProtoContract]
	public class HitSelfActionTemplate : ActionTemplate {
		[ProtoMember(1)]
		public int hitpoints;

		public HitSelfActionTemplate() {
			this.type = EntityActionType.HitSelf;
		}

		public override ActionTemplate MakeClone() {
			var result = new HitSelfActionTemplate();
			CopyParametersTo(result);
			return result;
		}

		protected override void CopyParametersTo(ActionTemplate target) {
			base.CopyParametersTo(target);
			HitSelfActionTemplate dst = target as HitSelfActionTemplate;
			dst.hitpoints = hitpoints;
		}
	}

	[ProtoContract]
	public class SpawnActionTemplate : ActionTemplate {
		[ProtoMember(1)]
		public string entityTemplate;
		[ProtoMember(2)]
		public int amount;

		public SpawnActionTemplate() {
			this.type = EntityActionType.Spawn;
		}

		public override ActionTemplate MakeClone() {
			var result = new SpawnActionTemplate();
			CopyParametersTo(result);
			return result;
		}

		protected override void CopyParametersTo(ActionTemplate target) {
			base.CopyParametersTo(target);
			SpawnActionTemplate dst = target as SpawnActionTemplate;
			// Only the template's string key is stored, so the clone refers to the same string
			// rather than to a copied template.
			dst.entityTemplate = entityTemplate;
			dst.amount = amount;
		}
	}
}
