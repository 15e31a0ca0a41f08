/*
 * Entity template for an area that carries an action plus timing and size fields. Its constructor
 * sets the type to Area, and its clone extends the base entity copy.
 */
using Games.TR.Data.Static.Actions;
using ProtoBuf;
using System.CodeDom;

namespace Games.TR.Data.Static.Entities {
	[ProtoContract]
	public class AreaEntityTemplate : EntityTemplate {
		[ProtoMember(1)]
		public ActionTemplate actionTemplate;
		[ProtoMember(2)]
		public int actionCooldown;
		[ProtoMember(3)]
		public int startActionCooldown;
		[ProtoMember(4)]
		public int size;
		[ProtoMember(5)]
		public int lifetime;

		public AreaEntityTemplate() {
			this.type = EntityType.Area;
		}

		public override EntityTemplate MakeClone() {
			var result = new AreaEntityTemplate();
			CopyParametersTo(result);
			return result;
		}

		protected override void CopyParametersTo(EntityTemplate target) {
			base.CopyParametersTo(target);
			AreaEntityTemplate dst = target as AreaEntityTemplate;
			// The nested action is deep-copied so the clone does not share it with the source; a
			// null action stays null.
			dst.actionTemplate = actionTemplate != null ? actionTemplate.MakeClone() : null;
			dst.actionCooldown = actionCooldown;
			dst.startActionCooldown = startActionCooldown;
			dst.size = size;
			dst.lifetime = lifetime;
		}
	}
}
