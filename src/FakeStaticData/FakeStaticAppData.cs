/*
 * Builds static app data in memory: fourteen card templates, each with the same five-level table.
 */
using App.Data;
using App.Data.Static;
using App;
using System.Collections.Generic;
namespace FakeStaticData
{
	public static class FakeStaticAppData {
		public static StaticAppData CreateFakeData() {
			var fakeStaticData = new StaticAppData();
			AddCards(fakeStaticData);
			return fakeStaticData;
		}
		
		static private void AddCards(StaticAppData staticAppData) {
			// Replaces any existing card map. Add throws on a duplicate id, so the ids below must
			// stay distinct.
			staticAppData.cards = new Dictionary<string, AppCardTemplate>();
			var ids = new List<string> {
				"Footmans", "Archers", "Glooms", "Knight", "Witch", "Gnolls", "Skeletons", "WatchTower", "Crypt", "ManaTotem",
                "Fireball", "Lightning", "Heal", "Poison"
			};
			foreach (var id in ids) {
				// Levels run from index 0 up to maxLevel 4, and cardTemplate joins the id and the
				// level index. For example, "Knight_2" needs 20 experience and 100 gold.
				var cardTemplate = new AppCardTemplate {
					id = id,
					maxLevel = 4,
					cardLevels = new List<AppCardLevel> {
						new AppCardLevel() { cardTemplate = id + "_0", expRequired = 0, goldRequired = 0 },
						new AppCardLevel() { cardTemplate = id + "_1", expRequired = 5, goldRequired = 10 },
						new AppCardLevel() { cardTemplate = id + "_2", expRequired = 20, goldRequired = 100 },
						new AppCardLevel() { cardTemplate = id + "_3", expRequired = 50, goldRequired = 300 },
						new AppCardLevel() { cardTemplate = id + "_4", expRequired = 100, goldRequired = 1000 },
					}
				};
				staticAppData.cards.Add(cardTemplate.id, cardTemplate);
			}
		}
	}
}
