/*
 * Serializable effect that wraps an action together with timing fields. It is cloned through the
 * same MakeClone and CopyParametersTo pair that the action templates use.
 */
using Games.TR.Data.Static.Actions;
using ProtoBuf;

namespace Games.TR.Data.Static {
	[ProtoContract]
	public class EffectTemplate {
		[ProtoMember(1)]
		public ActionTemplate actionTemplate;
		[ProtoMember(2)]
		public int actionCooldown;
		[ProtoMember(3)]
		public int startActionCooldown;
		[ProtoMember(4)]
		public int lifetime;
		[ProtoMember(5)]
		public int applyLimit;

		public EffectTemplate() {
		}

		public virtual EffectTemplate MakeClone() {
			var result = new EffectTemplate();
			CopyParametersTo(result);
			return result;
		}

		/// <summary>
		/// Both members are virtual so a derived effect can extend the copy. A null actionTemplate
		/// is kept null rather than cloned.
		/// </summary>
		protected virtual void CopyParametersTo(EffectTemplate target) {
			EffectTemplate dst = target as EffectTemplate;
			dst.actionTemplate = actionTemplate != null ? actionTemplate.MakeClone() : null;
			dst.actionCooldown = actionCooldown;
			dst.startActionCooldown = startActionCooldown;
			dst.lifetime = lifetime;
			dst.applyLimit = applyLimit;
		}
	}
}
