/*
 * Maps card ids to templates. Cloning rebuilds the map with a cloned copy of each template, so the
 * copy shares no template objects with the source.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace App.Data.Static {
    [ProtoContract]
    public class StaticAppData {
		[ProtoMember(1)] public Dictionary<string, AppCardTemplate> cards;
		
		public StaticAppData() {}
		
		public StaticAppData MakeClone() {
			var obj = new StaticAppData();
			obj.cards = new Dictionary<string, AppCardTemplate>();
			foreach (var card in cards) {
				obj.cards.Add(card.Key, card.Value.MakeClone());
			}
			return obj;
		}
    }
}
