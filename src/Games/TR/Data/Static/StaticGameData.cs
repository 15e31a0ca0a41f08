/*
 * Game-wide static data holding entity and card templates keyed by string id, with a clone that
 * deep-copies every template.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using Games.TR.Data.Static.Entities;
using ProtoBuf;

namespace Games.TR.Data.Static {
	[ProtoContract]
	public class StaticGameData : StaticGameDataBase {
		[ProtoMember(1)]
		public Dictionary<string, EntityTemplate> entityTemplates;
		[ProtoMember(2)]
		public Dictionary<string, CardTemplate> cardTemplates;
		public override string id => "tr";

		/// <summary>
		/// Both source dictionaries must be non-null, since they are iterated without a check. The
		/// clone always gets fresh dictionaries.
		/// </summary>
		public override StaticGameDataBase MakeClone() {
			var result = new StaticGameData() {
				entityTemplates = new Dictionary<string, EntityTemplate>(),
				cardTemplates = new Dictionary<string, CardTemplate>(),
			};
			foreach (var pair in entityTemplates) {
				result.entityTemplates.Add(pair.Key, pair.Value.MakeClone());
			}

			foreach (var pair in cardTemplates) {
				result.cardTemplates.Add(pair.Key, pair.Value.MakeClone());
			}

			return result;
		}
	}
}
