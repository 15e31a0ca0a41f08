/*
 * Builds the fixed grid of card slots for both teams. Players 1 to teamSize of the first team get
 * columns of cells laid out left to right near the low-z edge. Each opposing player with id
 * teamSize + p + 1 gets the same cells mirrored through the map centre. Callers look up a player's
 * cells by id in slotsByPlayers.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using Games.TR.Data.Static;
using ProtoBuf;
namespace Games.TR.Data {
	public class Slots {
		public Dictionary<int, List<CellPoint>> slotsByPlayers;
		public int slotsPerPlayer;

		public static Slots Create(int teamSize, int mapWidth, int mapLength) {
			int maxPlayersInTeam = 6;
			int slotsInLane = 3;

			int spaceBetweenSlots = 3;
			int spaceBetweenSlotGroups = 1;

			// Six columns are shared by integer division, so teamSize 3 gives 2 columns each and
			// slotsPerPlayer 6 (2 columns × 3 lanes), while teamSize 0 throws.
			int slotsPerPlayer = maxPlayersInTeam / teamSize;
			Slots result = new Slots() { slotsByPlayers = new Dictionary<int, List<CellPoint>>(), slotsPerPlayer = slotsInLane * slotsPerPlayer };
			// With mapWidth 21, x0 = 10 - (int)(2.5 × 4) = 0 and z0 = 8 + 1 + 1 + 1 = 11. Columns
			// then sit every 4 cells at x 0, 4 … 20, and lanes sit at z 11, 7 and 3.
			var x0 = (mapWidth - 1) / 2 - (int) ((maxPlayersInTeam / 2f - 0.5f) * (spaceBetweenSlots + spaceBetweenSlotGroups));
			var z0 = (slotsInLane - 1) * (spaceBetweenSlots + spaceBetweenSlotGroups) + spaceBetweenSlotGroups + (spaceBetweenSlots - 1) / 2 + 1;
			for (int p = 0; p < teamSize; p++) {
				int playerId = p + 1;
				var slots = new List<CellPoint>();
				for (int j = 0; j < slotsInLane; j++) {
					for (int i = 0; i < slotsPerPlayer; i++) {
						var pos = new CellPoint() { x = x0 + (i + p * slotsPerPlayer) * (spaceBetweenSlots + spaceBetweenSlotGroups), z = z0 - j * (spaceBetweenSlots + spaceBetweenSlotGroups) };
						slots.Add(pos);
					}
				}

				result.slotsByPlayers.Add(playerId, slots);
			}

			for (int p = 0; p < teamSize; p++) {
				int playerId = p + 1;
				var slots = new List<CellPoint>();
				foreach (var slot in result.slotsByPlayers[playerId]) {
					var pos = new CellPoint() { x = mapWidth - 1 - slot.x, z = mapLength - 1 - slot.z };
					slots.Add(pos);
				}

				result.slotsByPlayers.Add(playerId + teamSize, slots);
			}

			return result;
		}
	}
}
