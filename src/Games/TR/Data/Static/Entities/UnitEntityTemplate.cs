/*
 * Unit entity template with combat and movement stats, an embedded hit action and a list of
 * effects. Its clone copies the base fields, then the stats, and then deep-copies the hit and
 * every effect.
 */
using System.Collections.Generic;
using Games.TR.Data.Static.Actions;
using ProtoBuf;

namespace Games.TR.Data.Static.Entities {
	[ProtoContract]
	public class UnitEntityTemplate : EntityTemplate {
		[ProtoMember(1)]
		public UnitType unitType;
		[ProtoMember(2)]
		public int hitpoints;
		[ProtoMember(3)]
		public int size;
		[ProtoMember(4)]
		public int sightRange;
		[ProtoMember(5)]
		public int moveStepDuration;
		[ProtoMember(6)]
		public HitActionTemplate hit;
		[ProtoMember(7)]
		public int hitCooldown;
		[ProtoMember(8)]
		public int hitRange;
		[ProtoMember(9)]
		public UnitType priorityTarget;
		[ProtoMember(10)]
		public List<EffectTemplate> effects;

		public UnitEntityTemplate() {
			this.type = EntityType.Unit;
		}

		public override EntityTemplate MakeClone() {
			var result = new UnitEntityTemplate();
			CopyParametersTo(result);
			return result;
		}

		protected override void CopyParametersTo(EntityTemplate target) {
			base.CopyParametersTo(target);
			UnitEntityTemplate dst = target as UnitEntityTemplate;
			dst.unitType = unitType;
			dst.hitpoints = hitpoints;
			dst.size = size;
			dst.sightRange = sightRange;
			dst.moveStepDuration = moveStepDuration;
			// MakeClone returns ActionTemplate, so the result is cast back; it is a
			// HitActionTemplate because HitActionTemplate.MakeClone builds one.
			dst.hit = hit != null ? hit.MakeClone() as HitActionTemplate : null;
			dst.hitCooldown = hitCooldown;
			dst.hitRange = hitRange;
			dst.priorityTarget = priorityTarget;

			// A null list stays null in the clone. Otherwise a new list is filled with a clone of
			// each effect, in the same order.
			if (effects != null) {
				dst.effects = new List<EffectTemplate>();
				foreach (var effect in effects) {
					dst.effects.Add(effect.MakeClone());
				}
			}
		}
	}
}
