/*
 * Builds a fixed, in-memory StaticGameViewData with view settings for eight units, three buildings
 * and two ground areas, plus cards for seven units, three buildings and four spells.
 * CreateFakeData creates each dictionary and then calls helpers that each append one group, all
 * writing through the same instance. Entity and card ids live in separate dictionaries, so a key
 * may repeat across them (WatchTower is in both). A key must be unique within one dictionary,
 * because Dictionary.Add throws ArgumentException on a duplicate.
 */
using System.Collections.Generic;
using Games.TR.Data.Static;

namespace FakeStaticData
{
    /// <summary>
    /// Holds no state; each call to CreateFakeData builds a new object with new dictionaries and
    /// entries, so callers can modify the result without affecting later calls.
    /// </summary>
    public static class FakeStaticGameViewData
    {
        public static StaticGameViewData CreateFakeData()
        {
            StaticGameViewData staticGameViewData = new StaticGameViewData();

            // The dictionary must be assigned before the Add* helpers run, since they call Add on
            // it directly and a null field would throw NullReferenceException.
            staticGameViewData.entities = new Dictionary<string, EntityViewData>();
            // The three entity helpers use distinct ids, so calling them in any order succeeds;
            // only insertion order changes.
            AddUnitEntities(staticGameViewData);
            AddBuildingEntities(staticGameViewData);
            AddAreaEntities(staticGameViewData);

            // Cards use their own keys rather than entity ids; for example the Footmans card and
            // the Footman entity differ, so code linking the two cannot look one up with the
            // other's key.
            staticGameViewData.cards = new Dictionary<string, CardViewData>();
            AddUnitCards(staticGameViewData);
            AddBuildingCards(staticGameViewData);
            AddSpellCards(staticGameViewData);
            
            return staticGameViewData;
        }

        /// <summary>
        /// Buildings are stored as UnitViewData, the same type as units, so they carry health-bar
        /// size and height; WatchTower has the largest values in this group (5 and 5).
        /// </summary>
        private static void AddBuildingEntities(StaticGameViewData staticGameViewData)
        {
            // The local is typed EntityViewData so it can be reassigned for each entry; entity.id
            // is read back as the key, which keeps the key and the stored id identical.
            EntityViewData entity = new UnitViewData()
            {
                id = "WatchTower",
                prefab = "WatchTower",
                healthBarSize = 5f,
                healthBarHeight = 5f,
            };
            staticGameViewData.entities.Add(entity.id, entity);
            
            entity = new UnitViewData()
            {
                id = "Crypt",
                prefab = "Crypt",
                healthBarSize = 2f,
                healthBarHeight = 3f,
            };
            staticGameViewData.entities.Add(entity.id, entity);
            
            entity = new UnitViewData()
            {
                id = "ManaTotem",
                prefab = "ManaTotem",
                healthBarSize = 2f,
                healthBarHeight = 5f,
            };
            staticGameViewData.entities.Add(entity.id, entity);
        }
        
        /// <summary>
        /// Most units share health-bar size 1.5 and height 4; Knight (2.5), Skeleton (1.0, height
        /// 3) and Dragon (3, height 6) differ. Each entry's prefab string equals its id.
        /// </summary>
        private static void AddUnitEntities(StaticGameViewData staticGameViewData)
        {
            EntityViewData entity = new UnitViewData()
            {
                id = "Footman",
                prefab = "Footman",
                healthBarSize = 1.5f,
                healthBarHeight = 4f,
            };
            staticGameViewData.entities.Add(entity.id, entity);
            
            entity = new UnitViewData()
            {
                id = "Archer",
                prefab = "Archer",
                healthBarSize = 1.5f,
                healthBarHeight = 4f,
            };
            staticGameViewData.entities.Add(entity.id, entity);            
            
            entity = new UnitViewData()
            {
                id = "Gloom",
                prefab = "Gloom",
                healthBarSize = 1.5f,
                healthBarHeight = 4f,
            };
            staticGameViewData.entities.Add(entity.id, entity);            
            
            entity = new UnitViewData()
            {
                id = "Knight",
                prefab = "Knight",
                healthBarSize = 2.5f,
                healthBarHeight = 4f,
            };
            staticGameViewData.entities.Add(entity.id, entity);   
            
            entity = new UnitViewData()
            {
                id = "Witch",
                prefab = "Witch",
                healthBarSize = 1.5f,
                healthBarHeight = 4f,
            };
            staticGameViewData.entities.Add(entity.id, entity);      
            
            entity = new UnitViewData()
            {
                id = "Gnoll",
                prefab = "Gnoll",
                healthBarSize = 1.5f,
                healthBarHeight = 4f,
            };
            staticGameViewData.entities.Add(entity.id, entity);      
            
            entity = new UnitViewData()
            {
                id = "Skeleton",
                prefab = "Skeleton",
                healthBarSize = 1.0f,
                healthBarHeight = 3f,
            };
            staticGameViewData.entities.Add(entity.id, entity);               

            // Dragon has an entity entry but no card in AddUnitCards, so it resolves only through
            // the entities dictionary.
            entity = new UnitViewData()
            {
                id = "Dragon",
                prefab = "Dragon",
                healthBarSize = 3f,
                healthBarHeight = 6f,
            };
            staticGameViewData.entities.Add(entity.id, entity);            
        }
        
        /// <summary>
        /// Areas use the base EntityViewData with no health-bar fields. Unlike units and buildings,
        /// their prefab names differ from their ids: HealArea uses HealAreaXL and PoisonArea uses
        /// PoisonSwarmL.
        /// </summary>
        private static void AddAreaEntities(StaticGameViewData staticGameViewData)
        {
            var areaViewData = new EntityViewData
            {
                id = "HealArea",
                prefab = "HealAreaXL",
            };
            staticGameViewData.entities.Add(areaViewData.id, areaViewData);

            var poisonArea = new EntityViewData
            {
                id = "PoisonArea",
                prefab = "PoisonSwarmL"
            };
            
            staticGameViewData.entities.Add(poisonArea.id, poisonArea);
        }
        
        /// <summary>
        /// Each card pairs an icon resource path with a display name and description. Ids here are
        /// mostly plural forms of the entity ids (Footmans, Archers, Glooms, Gnolls, Skeletons),
        /// while Knight and Witch match exactly.
        /// </summary>
        private static void AddUnitCards(StaticGameViewData staticGameViewData)
        {
            CardViewData card = new CardViewData()
            {
                id = "Footmans",
                icon = "Game/Icons/Units/Footman",
                name = "Мечники",
                description = "Отряд крепких воинов ближнего боя. Нападают на все что движется... по земле",
            };
            staticGameViewData.cards.Add(card.id, card);
            
            card = new CardViewData()
            {
                id = "Archers",
                icon = "Game/Icons/Units/Archer",
                name = "Лучники",
                description = "Пара прекрасных эльфийки-охотниц. Отлично справляются с летающей нечистью",
            };
            staticGameViewData.cards.Add(card.id, card);
            
            card = new CardViewData()
            {
                id = "Glooms",
                icon = "Game/Icons/Units/Gloom",
                name = "Голуби",
                description = "Стая летающих тварей, которые гадят на врагов с высоты",
            };
            staticGameViewData.cards.Add(card.id, card);
            
            card = new CardViewData()
            {
                id = "Knight",
                icon = "Game/Icons/Units/Knight",
                name = "Рыцарь",
                description = "Мачо-альфач в тучовке мечников. Большой, сильный, неповоротливый",
            };
            staticGameViewData.cards.Add(card.id, card);
            
            card = new CardViewData()
            {
                id = "Witch",
                icon = "Game/Icons/Units/Witch",
                name = "Ведьма",
                description = "Укротительница файрболов. Умеет также создавать экологически чистых скелетов из ничего",
            };
            staticGameViewData.cards.Add(card.id, card);
            
            card = new CardViewData()
            {
                id = "Gnolls",
                icon = "Game/Icons/Units/Gnoll",
                name = "Шакалы",
                description = "Свора цирковых шакалов, умеющих стрелять из лука",
            };
            staticGameViewData.cards.Add(card.id, card);

            card = new CardViewData()
            {
                id = "Skeletons",
                icon = "Game/Icons/Units/Skeleton",
                name = "Скелеты",
                description = "Отлично подходят в качестве пушечного мяса. Хоть самого мяса в них нет ни йоты",
            };
            staticGameViewData.cards.Add(card.id, card);            
        }
        
        /// <summary>
        /// Building cards reuse the entity ids exactly, and their icons sit in the same
        /// Game/Icons/Units folder as unit icons. With no access modifier this method is private,
        /// like the other helpers.
        /// </summary>
        static void AddBuildingCards(StaticGameViewData staticGameViewData)
        {
            CardViewData card = new CardViewData()
            {
                id = "WatchTower",
                icon = "Game/Icons/Units/WatchTower",
                name = "Дозорная башня",
                description = "Защитное сооружение. Позволит отбиться от наступающей группы врагов",
            };
            staticGameViewData.cards.Add(card.id, card);
            
            card = new CardViewData()
            {
                id = "Crypt",
                icon = "Game/Icons/Units/Crypt",
                name = "Склеп",
                description = "Проклятое место. Из него почему-то постоянно появляются скелеты",
            };
            staticGameViewData.cards.Add(card.id, card);
            
            card = new CardViewData()
            {
                id = "ManaTotem",
                icon = "Game/Icons/Units/ManaTotem",
                name = "Тотем маны",
                description = "По задумке должен генерировать ману, но пока создает шакалов",
            };
            staticGameViewData.cards.Add(card.id, card);                    
        }
        
        /// <summary>
        /// The spell cards do not share ids with any entity. The area entities are keyed HealArea
        /// and PoisonArea while these cards are Heal and Poison, and Fireball and Lightning have no
        /// entity entry.
        /// </summary>
        private static void AddSpellCards(StaticGameViewData staticGameViewData)
        {
            CardViewData card = new CardViewData()
            {
                id = "Fireball",
                icon = "Game/Icons/Spells/Fireball",
                name = "Файрбол",
                description = "Файрбол классический. Размер L. 1 штука",
            };
            staticGameViewData.cards.Add(card.id, card);
            
            card = new CardViewData()
            {
                id = "Lightning",
                icon = "Game/Icons/Spells/Lightning",
                name = "Молния",
                description = "Наносит мощный урон в небольшой области",
            };
            staticGameViewData.cards.Add(card.id, card);
                         
            card = new CardViewData()
            {
                id = "Heal",
                icon = "Game/Icons/Spells/Heal",
                name = "Хилка",
                description = "Восстанавливает здоровье всех союзников в области действия",
            };
            staticGameViewData.cards.Add(card.id, card);
            
            card = new CardViewData()
            {
                id = "Poison",
                icon = "Game/Icons/Spells/Poison",
                name = "Ядовитая лужа",
                description = "Наносит периодический урон всем врагам в области действия",
            };
            staticGameViewData.cards.Add(card.id, card);

        }
    }
}
