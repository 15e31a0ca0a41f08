/*
 * Shows the local player's mana as a number, a filled bar and a second bar for predicted mana,
 * refreshed every frame from the game screen's visualization. Initialize(gameScreen) must run
 * first. It stores the screen that Update reads, performs the base setup and starts the panel
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using Games.TR.Data;

namespace GameVis.TR.UI
{
    public class ManaPanel: ClientFramework.UI.UIElement
    {
        private Image _progessBar;
        private Image _progessBarFloat;
        private TMPro.TextMeshProUGUI _valueText;

        public ManaPanel()
        {
        }

        public void Initialize(GameScreen gameScreen)
        {
            this.gameScreen = gameScreen;
            Initialize();
            gameObject.SetActive(false);
        }

        protected override bool Initialize()
        {
            if (base.Initialize() == false)
                return false;

            _progessBar = rectTransform.Find("Bar").GetComponent<Image>();
            _progessBarFloat = rectTransform.Find("FloatBar").GetComponent<Image>();
            _valueText = rectTransform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>();
            return true;
        }

        protected override void Update()
        {
            var player = gameScreen.gameVisualization.appPlayerController.player;
            var battlePhaseRules = gameScreen.gameVisualization.battlePhaseRules;
            // Until a player and battle rules both exist, the panel keeps its last values.
            if (player == null || battlePhaseRules == null)
                return;
            _valueText.text = player.mana.ToString();
            // Multiplying by 1f forces float division, e.g. 3 mana with a limit of 10 gives 0.3.
            _progessBar.fillAmount = player.mana*1f/battlePhaseRules.manaLimit;
            _progessBarFloat.fillAmount = player.predictedMana / battlePhaseRules.manaLimit;
        }

        public GameScreen gameScreen{ get; private set; }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            _progessBar = null;
            _progessBarFloat = null;
            _valueText = null;
            // The screen reference is dropped along with the UI references before base disposal.
            gameScreen = null;
            
            base.Dispose();
        }
    }
}
