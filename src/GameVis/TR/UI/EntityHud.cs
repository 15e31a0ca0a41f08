/*
 * Screen-space overlay that follows a world object and shows its health bar, an optional health
 * number and a level badge. Initialize looks up the child images and texts once, and the setters
 * then update them. Every frame, Update projects the target's position onto the screen again. Bar
 * visibility, bar fill and the badge position all depend on the shared health, maximum and size
 * fields, so each setter recomputes the parts it affects.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientFramework.UI;
using Games.TR.Data;
using Games.TR.Data.Static;
using Games.TR.Sim.Entities;
using Games.TR.Sim.Components;

namespace GameVis.TR.UI
{
    public class EntityHud: UIElement
    {
        public Transform target;
        /// <summary>
        /// When true, the health bar is hidden while health is at or above the maximum.
        /// </summary>
        public bool _hideFullHealth;
        public int _health;
        public int _maxHealth;
        public float _size;
        public float _height;

        protected Image _healthBack;
        protected Image _healthBar;
        protected TMPro.TextMeshProUGUI _healthText;

        protected Image _levelBack;
        protected TMPro.TextMeshProUGUI _levelText;

        protected bool _isEnemy;

        public EntityHud()
        {
        }


        protected override bool Initialize()
        {            
            if (base.Initialize() == false)
                return false;
            // Health, Health/Bar, Level and Level/Text must exist in the prefab, because Find
            // returns null for a missing child and GetComponent on it throws; HealthText is
            // optional.
            _healthBack = rectTransform.Find("Health").GetComponent<Image>();
            _healthBar = rectTransform.Find("Health/Bar").GetComponent<Image>();
            var healthTextTransform = rectTransform.Find("HealthText");
            if (healthTextTransform != null)
                _healthText = healthTextTransform.GetComponent<TMPro.TextMeshProUGUI>();

            _levelBack = rectTransform.Find("Level").GetComponent<Image>();
            _levelText = rectTransform.Find("Level/Text").GetComponent<TMPro.TextMeshProUGUI>();

            return true;
        }

        public void SetIsEnemy(bool isEnemy)
        {
            _isEnemy = isEnemy;
            // Enemies and non-enemies get different colors for the health bar and the level badge.
            SetColor(
                isEnemy? new Color32(255, 40, 40, 255): new Color32(30, 100, 255, 255), 
                isEnemy? new Color32(200, 0 , 0, 255): new Color32(35, 70, 230, 255)
                );
        }
        
        private void SetColor(Color healthColor, Color levelColor)
        {
            _healthBar.color = healthColor;
            _levelBack.color = levelColor;
        }

        public void SetLevel(int level)
        {
            // Levels are shown one-based, so level 0 displays as 1.
            _levelText.text = (level + 1).ToString();
        }

        public void HideFullHealth(bool hide)
        {
            _hideFullHealth = hide;
        }

        public void SetSizeAndHeight(float size, float height)
        {
            _size = size;
            _height = height;
            // Only the health background is scaled, and only horizontally; the bar is its child
            // and scales with it.
            _healthBack.rectTransform.localScale = new Vector3(size, 1f, 1f);
            UpdateLevelPosition();
        }

        public void SetHealth(int health)
        {
            _health = health;
            // Fill is the health fraction, e.g. 30 of 120 gives 0.25, and a maximum of zero shows
            // a full bar. SetMaxHealth does not refresh the fill, so a new maximum shows only
            // after the next SetHealth.
            _healthBar.fillAmount = _maxHealth > 0? (float)health / _maxHealth: 1f;
            _healthBack.enabled = _hideFullHealth == false || _health < _maxHealth;
            _healthBar.enabled = _hideFullHealth == false || _health < _maxHealth;
            
            if (_healthText != null)
                _healthText.text = _health.ToString();

            UpdateLevelPosition();
        }

        public void SetMaxHealth(int maxHealth)
        {
            _maxHealth = maxHealth;
            _healthBack.enabled = _hideFullHealth == false || _health < _maxHealth;
            _healthBar.enabled = _hideFullHealth == false || _health < _maxHealth;
            UpdateLevelPosition();
        }

        protected virtual void UpdateLevelPosition()
        {
            if (_levelBack.enabled == false)
                return;
            // With the health bar visible, the badge moves left by 10 plus 20 per size unit, e.g.
            // size 1.5 gives -40; otherwise it sits at the origin.
            _levelBack.rectTransform.localPosition = _healthBack.enabled? new Vector3(-10f + (-20f * _size), 0f, 0f): Vector3.zero;
        }

        public virtual void UpdatePosition()
        {
            if (target == null)
                return;
            // The screen point is raised by height times 20, scaled by the canvas scale factor,
            // e.g. height 2 at factor 1 lifts it 40 pixels.
            rectTransform.position = RectTransformUtility.WorldToScreenPoint(
                Camera.main,
                target.position
                ) + new Vector2(0f, _height * 20f * ClientFramework.App.ClientApplication.instance.canvasController.canvasScaler.scaleFactor);
        }

        protected override void Update()
        {            
            UpdatePosition();
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            _healthBack = null;
            _healthBar = null;
            _healthText = null;

            _levelBack = null;
            _levelText = null;

            target = null;
            base.Dispose();
        }
    }
}
