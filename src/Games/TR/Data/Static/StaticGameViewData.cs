/*
 * Presentation data for cards and entities keyed by string. Unit entries add a health bar size and
 * height, and the id matches the static game data's id.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Games.TR.Data.Static {
	[ProtoContract]
	public class StaticGameViewData {
		[ProtoMember(1)]
		public Dictionary<string, CardViewData> cards;
		[ProtoMember(2)]
		public Dictionary<string, EntityViewData> entities;

		public string id => "tr";
	}

	public class EntityViewData {
		public string id;
		public string prefab;
	}

	public class UnitViewData : EntityViewData {
		public float healthBarSize;
		public float healthBarHeight;
	}

	public class CardViewData {
		public string id;
		public string icon;
		public string name;
		public string description;
	}
}
