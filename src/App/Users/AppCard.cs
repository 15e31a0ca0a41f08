/*
 * A player's owned card: its app template, level, experience and the game card template for that
 * level. The constructor and UpdateData take AppCardData, and UpgradeCard spends experience to
 * raise the level. Later level changes go through the level setter, which re-resolves cardTemplate
 * from the template's cardLevels.
 */
using System;
using App.Users;
using App.Data;
using Framework.Common;
using App.Data.Static;
using Games.TR.Data.Static;
using UnityEngine;

namespace App.Users
{
    public class AppCard: IDisposable, IHaveID<string>
    {
        public string id { get; private set; }
        public bool isDisposed { get; private set; }

        public AppCardTemplate template;
        public CardTemplate cardTemplate { get; private set; }
        private int _level;

        public int level
        {
            get { return _level; }
            // Does nothing when the level is unchanged; otherwise it looks up the game template
            // listed for the new level.
            private set
            {
                if(_level == value)
                    return;
                _level = value;
                cardTemplate = TRApplication.instance.staticGameData.cardTemplates[template.cardLevels[_level].cardTemplate];
            }
        }
        public int expPoints;

        public AppCard(AppCardData cardData)
        {
            id = cardData.templateId;
            template = TRApplication.instance.staticAppData.cards[id];
            // _level is set directly and cardTemplate is resolved by hand. Going through the
            // setter, a starting level of 0 would equal the field's default and leave cardTemplate
            // null.
            _level = cardData.level;
            expPoints = cardData.expPoints;
            cardTemplate = TRApplication.instance.staticGameData.cardTemplates[template.cardLevels[level].cardTemplate];
        }

        public bool UpgradeCard()
        {
            // At max level nextLevel is null, but the condition below checks the level first, so
            // that null is never read. Example: at level 1 with 150 expPoints and a next level
            // needing 100, the card ends at level 2 with 50 exp and the level-2 template.
            AppCardLevel nextLevel = (level >= template.maxLevel)? null: template.cardLevels[level + 1];
            if(level >= template.maxLevel || expPoints < nextLevel.expRequired)
            {
                return false;
            }
            expPoints -= nextLevel.expRequired;
            level++;
            return true;
        }

        public void UpdateData(AppCardData cardData)
        {
            // Refuses data for a different card template.
            if(id != cardData.templateId)
                throw new Exception(id + " != " + cardData.templateId);
            level = cardData.level;
            expPoints = cardData.expPoints;
        }

        public void Dispose()
        {
            // Only drops references and marks the card disposed; a second call returns early.
            if(isDisposed)
                return;
            template = null;
            cardTemplate = null;
            isDisposed = true;
        }
    }
}
