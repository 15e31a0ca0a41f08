/*
 * Abstract base for entity templates that holds id, level, view id and type, along with the clone
 * hooks that subclasses extend.
 */
using ProtoBuf;

namespace Games.TR.Data.Static.Entities {
	[ProtoContract]
	public abstract class EntityTemplate {
		[ProtoMember(1)]
		public string id;
		/// <summary>
		/// On the wire the tag number counts, not the field order, so level is member 4 even though
		/// it is declared second.
		/// </summary>
		[ProtoMember(4)]
		public int level;
		[ProtoMember(2)]
		public string viewDataId;
		[ProtoMember(3)]
		public EntityType type;

		public abstract EntityTemplate MakeClone();

		protected virtual void CopyParametersTo(EntityTemplate target) {
			EntityTemplate dst = target as EntityTemplate;
			dst.id = id;
			dst.level = level;
			dst.viewDataId = viewDataId;
			dst.type = type;
		}
	}
}
