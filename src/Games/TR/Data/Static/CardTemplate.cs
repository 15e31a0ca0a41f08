/*
 * Serializable card description whose clone copies the scalar fields and deep-copies the attached
 * action template.
 */
using Games.TR.Data.Static.Actions;
using Games.TR.Data.Static.Entities;
using ProtoBuf;

namespace Games.TR.Data.Static {
	[ProtoContract]
	public class CardTemplate {
		[ProtoMember(1)]
		public string id;
		[ProtoMember(2)]
		public CardType type;
		[ProtoMember(3)]
		public string viewDataId;
		[ProtoMember(4)]
		public int manaCost;
		[ProtoMember(5)]
		public int cooldown;
		[ProtoMember(6)]
		public int level;

		[ProtoMember(7)]
		public ActionTemplate actionTemplate;

		public CardTemplate() {
		}

		/// <summary>
		/// A null actionTemplate stays null in the clone; otherwise the action's own MakeClone
		/// returns an independent copy of the matching subclass.
		/// </summary>
		public CardTemplate MakeClone() {
			var result = new CardTemplate() {
				id = id,
				type = type,
				viewDataId = viewDataId,
				manaCost = manaCost,
				cooldown = cooldown,
				level = level,
				actionTemplate = actionTemplate != null ? actionTemplate.MakeClone() : null,
			};
			return result;
		}
	}
}
