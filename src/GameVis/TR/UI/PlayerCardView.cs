/*
 * Hero card widget built from the Game/UI/HeroCard prefab. Create instantiates it under an
 * optional parent and loads a fixed hero icon into its Icon/Image child through the sprite cache.
 * Dispose releases the image reference once, guarded by isDisposed.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientFramework.App;
using ClientFramework.UI;
using Games.TR.Data;
using Games.TR.Data.Static;

namespace GameVis.TR.UI
{
    public class PlayerCardView: UIElement
    {
        private Image _image;

        public PlayerCardView()
        {
        }

        public static PlayerCardView Create(RectTransform parent = null)
        {
            var view = UIElement.Create<PlayerCardView>("Game/UI/HeroCard", parent);
            view.Initialize("Game/Icons/Heroes/Mage");
            return view;
        }

        protected void Initialize(string icon)
        {
            // If the base setup fails, the icon is left unset.
            if (Initialize() == false)
                return;
            _image = rectTransform.Find("Icon/Image").GetComponent<Image>();
            _image.sprite = ClientFramework.App.SpriteCache.Instance.GetSprite(icon);
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            _image = null;
            base.Dispose();
        }
    }
}
