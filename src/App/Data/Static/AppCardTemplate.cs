/*
 * Groups a card's levels under its id and maximum level. Cloning copies each level, so the clone
 * shares no level objects with the source.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace App.Data.Static {
    [ProtoContract]
    public class AppCardTemplate {
		[ProtoMember(1)] public string id;
		[ProtoMember(2)] public int maxLevel;
		[ProtoMember(3)] public List<AppCardLevel> cardLevels;
		
		public AppCardTemplate() {}
		
		public AppCardTemplate MakeClone() {
			var obj = new AppCardTemplate() {
				id = id,
				maxLevel = maxLevel
			};
			obj.cardLevels = new List<AppCardLevel>();
			// A null level list throws here.
			foreach (var cardLevel in cardLevels) {
				obj.cardLevels.Add(cardLevel.MakeClone());
			}
			return obj;
		}
    }
}
