/*
 * Shows a resource icon. Create instantiates the App/UI/Resource prefab under a parent, and
 * Initialize sets its Icon child's sprite from App/Images/ plus the resource id.
 */
using ClientFramework.App;
using ClientFramework.UI;
using UnityEngine;
using UnityEngine.UI;

namespace App.UI
{
    public class ResourceView : UIElement
    {
        public static ResourceView Create(string resourceId, RectTransform parent)
        {
            var instance = Create<ResourceView>("App/UI/Resource", parent);
            instance.Initialize(resourceId);
            return instance;
        }

        protected void Initialize(string resourceId)
        {
            // Leaves the icon unset when the base initialization reports false.
            if(Initialize() == false)
                return;
            Image icon = rectTransform.Find("Icon").GetComponent<Image>();
            icon.sprite = SpriteCache.Instance.GetSprite("App/Images/" + resourceId);
        }
    }
}
