/*
 * Holds one player's card as the visualization sees it. The template is looked up by id in the
 * static game data at construction. Cooldown and the used flag are copied from the card data and
 * can be changed afterwards. Dispose drops the template and player references.
 */
using Games.TR.Data;
using Games.TR.Data.Static;

namespace GameVis.TR {
    public class Card {
        public Card(CardData data, Player player) {
            this.player = player;
            template = player.gameVisualization.staticGameData.cardTemplates[data.cardTemplate];
            cooldown = data.cooldown;
            isUsed = data.isUsed;
        }

        public CardTemplate template { get; private set; }
        public int cooldown { get; set; }
        public bool isUsed { get; set; }

        public Player player { get; private set; }

        public bool isDisposed { get; private set; }

        // ====================== Disposing ======================

        public void Dispose() {
            if(isDisposed) {
                return;
            }
            template = null;
            player = null;
            isDisposed = true;
        }
    }
}
