/*
 * Shows a resource reward as a ResourceView plus an x-count label inside the shared reward prefab.
 */
using App.Data.Rewards;
using ClientFramework.App;
using UnityEngine;
using System.Linq;

namespace App.UI.Rewards
{
    public class ResourceRewardView : RewardView
    {
        private ResourceRewardData _rewardData;
        private RectTransform _container;
        private ResourceView _resourceView;

        /// <summary>
        /// Stores the data first because the Initialize override reads it.
        /// </summary>
        public void Initialize(ResourceRewardData rewardData)
        {
            _rewardData = rewardData;
            Initialize();
        }

        protected override bool Initialize()
        {
            if(base.Initialize() == false)
                return false;
            _container = rectTransform.Find("View").GetComponent<RectTransform>();
            // Only the first resource entry is shown. Its key names the icon and its value fills
            // the label, and an empty collection makes First throw.
            var res = _rewardData.resources.First();
            _resourceView = ResourceView.Create(res.Key, _container);
            _amountText.text = "x" + res.Value;
            return true;
        }

        /// <summary>
        /// Releases the child resource view before the base disposal.
        /// </summary>
        public override void Dispose()
        {
            if(isDisposed)
                return;
            if(_resourceView != null)
            {
                _resourceView.Dispose();
                _resourceView = null;
            }
            _container = null;
            base.Dispose();
        }
    }
}
