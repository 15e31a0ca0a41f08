
/*
 * Builds a hard-coded StaticGameData catalog in memory, with five levels (0–4) of each unit,
 * building and area entity template and five levels of each card. CreateFakeData allocates the two
 * dictionaries, fills the entity templates first and the card templates second. Cards and entity
 * effects refer to entities only by id strings such as "Footman_3", so ids built from the same
 * prefix and level must match across methods. Each level above 0 is cloned from the level-0
 * template and its numbers are rescaled by (10+level)/10. Every insert uses Dictionary.Add, so a
 * repeated id throws ArgumentException.
 */
using Games.TR;
using Games.TR.Data.Static.Entities;
using Games.TR.Data.Static;
using Games.TR.Data;
using Games.TR.Data.Static.Actions;

using System.Collections.Generic;

namespace FakeStaticData
{
    /// <summary>
    /// Holds no state; each call to CreateFakeData creates every template anew and returns a
    /// separate catalog object.
    /// </summary>
    public static class FakeStaticGameData {
	
	/// <summary>
	/// Returns a new StaticGameData whose entityTemplates and cardTemplates are keyed by each
	/// template's id. Cards hold only id strings, and nothing here looks those ids up, so the order
	/// of the entity group and the card group does not change the result.
	/// </summary>
	public static Games.TR.Data.Static.StaticGameData CreateFakeData()
	{
		Games.TR.Data.Static.StaticGameData staticGameData = new Games.TR.Data.Static.StaticGameData();
		
		// The dictionary must exist before the Add* methods run, because they call Add on it
		// directly and would otherwise throw NullReferenceException.
		staticGameData.entityTemplates = new Dictionary<string, Games.TR.Data.Static.Entities.EntityTemplate>();
		
		// Unit, building and area templates all go into this one dictionary, so ids must be unique
		// across all three methods and not just within one.
		AddUnitEntities(staticGameData);
		AddBuildingEntities(staticGameData);
		AddAreaEntities(staticGameData);
		
		
		// The three card methods add to this dictionary without creating it, so it must be
		// assigned first.
		staticGameData.cardTemplates = new Dictionary<string, CardTemplate>();
		
		// Building card ids equal their entity ids, such as "Crypt_2". That is allowed because
		// cards and entities live in separate dictionaries.
		AddBuildingCards(staticGameData);
		AddUnitCards(staticGameData);
		AddSpellCards(staticGameData);
		
		
		return staticGameData;
	}
	
	
	/// <summary>
	/// Adds 35 unit cards: seven kinds at five levels each. Each card's SpawnActionTemplate names
	/// the entity of the same level, so "Archers_2" spawns one "Archer_2". Several card prefixes
	/// differ from their entity prefixes ("Footmans_" against "Footman_"), so the spawned entity
	/// must be found through the entityTemplate string, not the card id.
	/// </summary>
	private static void AddUnitCards(Games.TR.Data.Static.StaticGameData staticGameData)
	{
		
		// Only the level suffix changes between iterations. Mana cost and spawn amount are the
		// same at every level.
		for (int i=0;i<5;i++)
		{
			CardTemplate ct;
			//foot
			ct = new CardTemplate();
			ct.id = "Footmans_"+i;	
			ct.type = CardType.Unit;
			
			ct.actionTemplate = new SpawnActionTemplate{ entityTemplate = "Footman_"+i, amount = 2};
			ct.manaCost = 5;
			ct.level = i;
			// viewDataId has no level suffix, so all five levels of a card share one view entry.
			ct.viewDataId = "Footmans";
			
			staticGameData.cardTemplates.Add(ct.id, ct);
			
			//Archer
			ct = new CardTemplate();
			ct.id = "Archers_"+i;	
			ct.type = CardType.Unit;
			
			ct.actionTemplate = new SpawnActionTemplate{ entityTemplate = "Archer_"+i, amount = 1};
			ct.manaCost = 3;
			ct.level = i;
			ct.viewDataId = "Archers";
			
			staticGameData.cardTemplates.Add(ct.id, ct);
			
			//Gloom
			ct = new CardTemplate();
			ct.id = "Glooms_"+i;	
			ct.type = CardType.Unit;
			
			ct.actionTemplate = new SpawnActionTemplate{ entityTemplate = "Gloom_"+i, amount = 2};
			ct.manaCost = 3;
			ct.level = i;
			ct.viewDataId = "Glooms";
			
			staticGameData.cardTemplates.Add(ct.id, ct);
			
			//Knight
			ct = new CardTemplate();
			ct.id = "Knight_"+i;	
			ct.type = CardType.Unit;
			
			ct.actionTemplate = new SpawnActionTemplate{ entityTemplate = "Knight_"+i, amount = 1};
			ct.manaCost = 4;
			ct.level = i;
			ct.viewDataId = "Knight";
			
			staticGameData.cardTemplates.Add(ct.id, ct);
			
			//Witch
			ct = new CardTemplate();
			ct.id = "Witch_"+i;	
			ct.type = CardType.Unit;
			
			ct.actionTemplate = new SpawnActionTemplate{ entityTemplate = "Witch_"+i, amount = 1};
			ct.manaCost = 5;
			ct.level = i;
			ct.viewDataId = "Witch";
			
			staticGameData.cardTemplates.Add(ct.id, ct);
			
			//Gnoll
			ct = new CardTemplate();
			ct.id = "Gnolls_"+i;	
			ct.type = CardType.Unit;
			
			ct.actionTemplate = new SpawnActionTemplate{ entityTemplate = "Gnoll_"+i, amount = 2};
			ct.manaCost = 3;
			ct.level = i;
			ct.viewDataId = "Gnolls";
			
			staticGameData.cardTemplates.Add(ct.id, ct);
			
			//Skeleton
			ct = new CardTemplate();
			ct.id = "Skeletons_"+i;	
			ct.type = CardType.Unit;
			
			ct.actionTemplate = new SpawnActionTemplate{ entityTemplate = "Skeleton_"+i, amount = 2};
			ct.manaCost = 2;
			ct.level = i;
			ct.viewDataId = "Skeletons";
			
			staticGameData.cardTemplates.Add(ct.id, ct);
			
			
			
		}
		
	}
	/// <summary>
	/// Adds 15 building cards: three buildings at five levels. Each card spawns one matching
	/// building entity and uses CardType.Unit, like the unit cards.
	/// </summary>
	private static void AddBuildingCards(Games.TR.Data.Static.StaticGameData staticGameData)
	{
		for (int i=0;i<5;i++)
		{
			CardTemplate ct;
			//WatchTower
			ct = new CardTemplate();
			ct.id = "WatchTower_"+i;	
			ct.type = CardType.Unit;
			
			ct.actionTemplate = new SpawnActionTemplate{ entityTemplate = "WatchTower_"+i, amount = 1};
			ct.manaCost = 5;
			ct.level = i;
			ct.viewDataId = "WatchTower";
			
			staticGameData.cardTemplates.Add(ct.id, ct);
			
			//Crypt
			ct = new CardTemplate();
			ct.id = "Crypt_"+i;	
			ct.type = CardType.Unit;
			
			ct.actionTemplate = new SpawnActionTemplate{ entityTemplate = "Crypt_"+i, amount = 1};
			ct.manaCost = 5;
			ct.level = i;
			ct.viewDataId = "Crypt";
			
			staticGameData.cardTemplates.Add(ct.id, ct);
			
			//ManaTotem
			ct = new CardTemplate();
			ct.id = "ManaTotem_"+i;	
			ct.type = CardType.Unit;
			
			ct.actionTemplate = new SpawnActionTemplate{ entityTemplate = "ManaTotem_"+i, amount = 1};
			ct.manaCost = 6;
			ct.level = i;
			ct.viewDataId = "ManaTotem";
			
			staticGameData.cardTemplates.Add(ct.id, ct);
			
		}
		
	}
	/// <summary>
	/// Adds 20 spell cards. Fireball and Lightning carry a HitActionTemplate directly and scale its
	/// hitpoints by level. Heal and Poison instead spawn one area entity of the same level, so
	/// their strength comes from the area templates in AddAreaEntities. All four use cooldown 40.
	/// </summary>
	private static void AddSpellCards(Games.TR.Data.Static.StaticGameData staticGameData)
	{
		for (int i=0;i<5;i++)
		{
			
			// Fireball damage is 100*(10+i)/10 in integer arithmetic, giving 100, 110, 120, 130
			// and 140 for levels 0–4. The (int) cast changes nothing, since every operand is
			// already an int.
			CardTemplate ct;
			//Fireball
			ct = new CardTemplate { id = "Fireball_"+i, type = CardType.Spell, 
				actionTemplate = new HitActionTemplate { hitType = HitType.Splash, 
					hitpoints = (int)(100*(10+ i)/10), duration = 10, areaSize = 5 }, 
				manaCost = 3, cooldown = 40, level= i, viewDataId="Fireball"};
			staticGameData.cardTemplates.Add(ct.id, ct);
			
			//Lightning
			ct = new CardTemplate { id = "Lightning_"+i, type = CardType.Spell, 
				actionTemplate = new HitActionTemplate { hitType = HitType.Splash, 
					hitpoints = (int)(600*(10+ i)/10), duration = 10, areaSize = 3 }, 
				manaCost = 5, cooldown = 40, level= i, viewDataId="Lightning"};
			// Lightning uses the same formula starting from 600, giving 600, 660, 720, 780 and
			// 840, with an areaSize of 3 against Fireball's 5.
			staticGameData.cardTemplates.Add(ct.id, ct);
			
			
			// Spawns "HealArea_"+i, which must match an id built in AddAreaEntities; nothing here
			// checks that it does.
			ct = new CardTemplate { id = "Heal_"+i, type = CardType.Spell, 
				actionTemplate = new SpawnActionTemplate { entityTemplate = "HealArea_"+i, amount = 1}, 
				manaCost = 4, cooldown = 40, level= i, viewDataId="Heal"};
			staticGameData.cardTemplates.Add(ct.id, ct);
			
			//Poison
			ct = new CardTemplate { id = "Poison_"+i, type = CardType.Spell, 
				actionTemplate = new SpawnActionTemplate { entityTemplate = "PoisonArea_"+i, amount = 1}, 
				manaCost = 5, cooldown = 40, level= i, viewDataId="Poison"};
			staticGameData.cardTemplates.Add(ct.id, ct);
			
		}
	}		
		
	/// <summary>
	/// Adds eight unit kinds at five levels, 40 templates in all. Each kind's level-0 template is
	/// built field by field and added. Levels 1–4 are then cloned from it, and only id, level,
	/// hitpoints and hit.hitpoints are changed, so size, speed, ranges and cooldowns keep their
	/// level-0 values.
	/// </summary>
	private static void AddUnitEntities(Games.TR.Data.Static.StaticGameData staticGameData)
	{
		// te holds the current kind's level-0 template, which all four of its clones read from;
		// teClone is reused for each clone in turn.
		UnitEntityTemplate te, teClone;
		
		//FOOTMAN
		//level 0
		te = new UnitEntityTemplate();
		te.id = "Footman_0";
		te.level = 0;
		te.viewDataId = "Footman";
		te.unitType = UnitType.Troop;
		
		te.hitpoints = 650;
		te.size = 1;
		te.moveStepDuration = 5; // 5 * 100ms = 500ms step
		te.sightRange = 5;
		te.priorityTarget = 0;
		
		te.hit = new HitActionTemplate{hitType = HitType.Meelee, hitpoints = 100, duration = 3};
		
		te.hitRange = 1; // 1 + unitSize
		te.hitCooldown = 15;
		
		staticGameData.entityTemplates.Add(te.id, te);
		
		//make other 4 levels
		for (int i=1;i<5;i++)
		{
			// The clone is cast back to UnitEntityTemplate, so MakeClone must return that runtime
			// type or the cast throws InvalidCastException.
			teClone = (UnitEntityTemplate)te.MakeClone();
			teClone.id ="Footman_"+i;
			teClone.level = i;
			// Scaling always reads the level 0 value, not the previous level, so growth is linear
			// rather than compounding. For example, Footman at 650 becomes 715, 780, 845, 910.
			teClone.hitpoints = (int)(te.hitpoints*(10+i)/10); 
			// The attack is scaled by the same factor and the fraction is dropped, so Footman's
			// 100 becomes 110, 120, 130 and 140.
			teClone.hit.hitpoints =  (int)(te.hit.hitpoints*(10+i)/10);
			
			staticGameData.entityTemplates.Add(teClone.id, teClone);
		}
		
		
		
		//ARCHER
		te = new UnitEntityTemplate();
		te.id = "Archer_0";
		te.level = 0;
		te.viewDataId = "Archer";
		te.unitType = UnitType.Troop;
		
		te.hitpoints = 450;
		te.size = 1;
		te.moveStepDuration = 5; // 5 * 100ms = 500ms step
		te.sightRange = 5;
		// Archers and Gnolls set priorityTarget to Flying and Knights set it to Building; the
		// other units leave it at 0.
		te.priorityTarget = UnitType.Flying;
		
		te.hit = new HitActionTemplate{hitType = HitType.Range, hitpoints = 70, duration = 5};
		
		te.hitRange = 5; // 1 + unitSize
		te.hitCooldown = 12;
		
		staticGameData.entityTemplates.Add(te.id, te);
		
		//make other 4 levels
		for (int i=1;i<5;i++)
		{
			teClone = (UnitEntityTemplate)te.MakeClone();
			teClone.id ="Archer_"+i;
			teClone.level = i;
			teClone.hitpoints = (int)(te.hitpoints*(10+i)/10); 
			teClone.hit.hitpoints =  (int)(te.hit.hitpoints*(10+i)/10);
			
			staticGameData.entityTemplates.Add(teClone.id, teClone);
		}		
		
		
	///GLOOM
		te = new UnitEntityTemplate();
		te.id = "Gloom_0";
		te.level = 0;
		te.viewDataId = "Gloom";
		// Gloom and Dragon are the only Flying units in this catalog, which makes them the targets
		// Archers and Gnolls prioritise.
		te.unitType = UnitType.Flying;
		
		te.hitpoints = 350;
		te.size = 1;
		te.moveStepDuration = 4; // 4 * 100ms = 400ms step
		te.sightRange = 5;
		te.priorityTarget = 0;
		
		te.hit = new HitActionTemplate{hitType = HitType.Range, hitpoints = 60, duration = 5};
		
		te.hitRange = 3; // 1 + unitSize
		te.hitCooldown = 10;
		
		staticGameData.entityTemplates.Add(te.id, te);
		
		//make other 4 levels
		for (int i=1;i<5;i++)
		{
			teClone = (UnitEntityTemplate)te.MakeClone();
			teClone.id ="Gloom_"+i;
			teClone.level = i;
			teClone.hitpoints = (int)(te.hitpoints*(10+i)/10); 
			teClone.hit.hitpoints =  (int)(te.hit.hitpoints*(10+i)/10);
			
			staticGameData.entityTemplates.Add(teClone.id, teClone);
		}	
		
		
		///KNIGHT
		te = new UnitEntityTemplate();
		te.id = "Knight_0";
		te.level = 0;
		te.viewDataId = "Knight";
		te.unitType = UnitType.Troop;
		
		te.hitpoints = 1500;
		te.size = 3;
		te.moveStepDuration = 7; // 7 * 100ms = 700ms step
		te.sightRange = 5;
		// Knight has size 3 and the slowest step, 7, and those values hold at every level; only
		// its 1500 hitpoints (1650 up to 2100) and its 150 hit (165 up to 210) grow.
		te.priorityTarget = UnitType.Building;
		
		te.hit = new HitActionTemplate{hitType = HitType.Meelee, hitpoints = 150, duration = 5};
		
		te.hitRange = 1; // 1 + unitSize
		te.hitCooldown = 15;
		
		staticGameData.entityTemplates.Add(te.id, te);
		
		//make other 4 levels
		for (int i=1;i<5;i++)
		{
			teClone = (UnitEntityTemplate)te.MakeClone();
			teClone.id ="Knight_"+i;
			teClone.level = i;
			teClone.hitpoints = (int)(te.hitpoints*(10+i)/10); 
			teClone.hit.hitpoints =  (int)(te.hit.hitpoints*(10+i)/10);
			
			staticGameData.entityTemplates.Add(teClone.id, teClone);
		}		
		
		
		
		
	///WITCH
		te = new UnitEntityTemplate();
		te.id = "Witch_0";
		te.level = 0;
		te.viewDataId = "Witch";
		te.unitType = UnitType.Troop;
		
		te.hitpoints = 700;
		te.size = 1;
		te.moveStepDuration = 5; // 5 * 100ms = 500ms step
		te.sightRange = 5;
		te.priorityTarget = 0;
		
		// Splash attacks also set areaSize; Witch uses 3 and Dragon uses 1.
		te.hit = new HitActionTemplate{hitType = HitType.Splash, hitpoints = 40, duration = 4, areaSize = 3};
		
		te.hitRange = 5; // 1 + unitSize
		te.hitCooldown = 7;
		
		// effects
		te.effects = new List< EffectTemplate> { new EffectTemplate{ 
				// The level-0 Witch effect spawns three "Skeleton_0" with actionCooldown 70. The
				// clone loop points each level at the skeleton of that same level.
				actionTemplate = new SpawnActionTemplate{entityTemplate = "Skeleton_0", amount = 3}, 
				actionCooldown = 70, applyLimit = 0, lifetime = 0}};
		
		staticGameData.entityTemplates.Add(te.id, te);
		
		//make other 4 levels
		for (int i=1;i<5;i++)
		{
			teClone = (UnitEntityTemplate)te.MakeClone();
			teClone.id ="Witch_"+i;
			teClone.level = i;
			teClone.hitpoints =  (int)(te.hitpoints*(10+i)/10); 
			teClone.hit.hitpoints =  (int)(te.hit.hitpoints*(10+i)/10);
			
			((SpawnActionTemplate)teClone.effects[0].actionTemplate).entityTemplate = "Skeleton_"+i;
			
			// effects[0] is cast to SpawnActionTemplate above, so the Witch's spawn effect must
			// stay first in the list or the cast throws. The effect's amount and cooldown are not
			// scaled.
			staticGameData.entityTemplates.Add(teClone.id, teClone);
		}	
		
		
		///SKELETON
		te = new UnitEntityTemplate();
		// Skeleton has the lowest hitpoints in this catalog and is spawned by Witch and Crypt; its
		// levels give 100, 110, 120, 130 and 140.
		te.id = "Skeleton_0";
		te.level = 0;
		te.viewDataId = "Skeleton";
		te.unitType = UnitType.Troop;
		
		te.hitpoints = 100;
		te.size = 1;
		te.moveStepDuration = 4; // 4 * 100ms = 400ms step
		te.sightRange = 5;
		te.priorityTarget = 0;
		
		te.hit = new HitActionTemplate{hitType = HitType.Meelee, hitpoints = 50, duration = 2};
		
		te.hitRange = 1; // 1 + unitSize
		te.hitCooldown = 10;
		
		staticGameData.entityTemplates.Add(te.id, te);
		
		//make other 4 levels
		for (int i=1;i<5;i++)
		{
			teClone = (UnitEntityTemplate)te.MakeClone();
			teClone.id ="Skeleton_"+i;
			teClone.level = i;
			teClone.hitpoints = (int)(te.hitpoints*(10+i)/10); 
			teClone.hit.hitpoints =  (int)(te.hit.hitpoints*(10+i)/10);
			
			staticGameData.entityTemplates.Add(teClone.id, teClone);
		}		
		
		
		///GNOLL
		te = new UnitEntityTemplate();
		te.id = "Gnoll_0";
		te.level = 0;
		te.viewDataId = "Gnoll";
		te.unitType = UnitType.Troop;
		
		te.hitpoints = 250;
		te.size = 1;
		te.moveStepDuration = 4; // 4 * 100ms = 400ms step
		te.sightRange = 5;
		te.priorityTarget = UnitType.Flying;
		
		te.hit = new HitActionTemplate{hitType = HitType.Range, hitpoints = 35, duration = 2};
		
		te.hitRange = 5; // 1 + unitSize
		te.hitCooldown = 13;
		
		staticGameData.entityTemplates.Add(te.id, te);
		
		//make other 4 levels
		for (int i=1;i<5;i++)
		{
			teClone = (UnitEntityTemplate)te.MakeClone();
			teClone.id ="Gnoll_"+i;
			teClone.level = i;
			teClone.hitpoints = (int)(te.hitpoints*(10+i)/10); 
			// Integer division truncates here: Gnoll's 35 gives 38 (385/10), 42, 45 (455/10) and
			// 49.
			teClone.hit.hitpoints =  (int)(te.hit.hitpoints*(10+i)/10);
			
			staticGameData.entityTemplates.Add(teClone.id, teClone);
		}		
		
		
		///DRAGON
		te = new UnitEntityTemplate();
		te.id = "Dragon_0";
		te.level = 0;
		te.viewDataId = "Dragon";
		te.unitType = UnitType.Flying;
		
		te.hitpoints = 3000;
		te.size = 3;
		te.moveStepDuration = 4; // 4 * 100ms = 400ms step
		te.sightRange = 5;
		te.priorityTarget = 0;
		
		te.hit = new HitActionTemplate{hitType = HitType.Splash, hitpoints = 80, areaSize = 1, duration = 5};
		
		te.hitRange = 3; // 1 + unitSize
		te.hitCooldown = 15;
		
		staticGameData.entityTemplates.Add(te.id, te);
		
		//make other 4 levels
		for (int i=1;i<5;i++)
		{
			teClone = (UnitEntityTemplate)te.MakeClone();
			teClone.id ="Dragon_"+i;
			teClone.level = i;
			// Dragon's 3000 hitpoints become 3300, 3600, 3900 and 4200, and its 80 hit becomes 88,
			// 96, 104 and 112.
			teClone.hitpoints = (int)(te.hitpoints*(10+i)/10); 
			teClone.hit.hitpoints =  (int)(te.hit.hitpoints*(10+i)/10);
			
			staticGameData.entityTemplates.Add(teClone.id, teClone);
		}			
		
	}
		
	
	/// <summary>
	/// Adds three building kinds at five levels, 15 templates in all, as UnitEntityTemplate with
	/// unitType Building and moveStepDuration 0. Each one carries a HitSelfActionTemplate effect
	/// with hitpoints 10 and actionCooldown 10, and that effect is scaled per level like the other
	/// stats (11, 12, 13, 14).
	/// </summary>
	private static void AddBuildingEntities(Games.TR.Data.Static.StaticGameData staticGameData)
	{
		UnitEntityTemplate te, teClone;
		//WatchTower
		te = new UnitEntityTemplate();
		te.id = "WatchTower_0";
		te.level = 0;
		te.viewDataId = "WatchTower";
		te.unitType = UnitType.Building;
		
		te.hitpoints = 500;
		te.size = 3;
		te.moveStepDuration = 0; 
		te.sightRange = 5;
		te.priorityTarget = 0;
		
		// WatchTower is the only building here with an attack; its hit scales from 100 to 140 like
		// a unit's.
		te.hit = new HitActionTemplate{hitType = HitType.Range, hitpoints = 100, duration = 3};
		
		te.hitRange = 5; // 1 + unitSize
		te.hitCooldown = 10;
		
		// effects
		te.effects = new List< EffectTemplate> { new EffectTemplate{ 
				actionTemplate = new HitSelfActionTemplate { hitpoints = 10, duration = 0}, 
				actionCooldown = 10, applyLimit = 0, lifetime = 0}};

		
		staticGameData.entityTemplates.Add(te.id, te);
		
		//make other 4 levels
		for (int i=1;i<5;i++)
		{
			teClone = (UnitEntityTemplate)te.MakeClone();
			teClone.id ="WatchTower_"+i;
			teClone.level = i;
			teClone.hitpoints = (int)(te.hitpoints*(10+i)/10); 
			teClone.hit.hitpoints =  (int)(te.hit.hitpoints*(10+i)/10);
			((HitSelfActionTemplate)teClone.effects[0].actionTemplate).hitpoints = (int)(((HitSelfActionTemplate)te.effects[0].actionTemplate).hitpoints*(10+i)/10);
			
			// The HitSelf scaling above reads effects[0] of the level-0 template cast to
			// HitSelfActionTemplate, so that effect must stay first in the list.
			staticGameData.entityTemplates.Add(teClone.id, teClone);
		}	


		//Crypt
		te = new UnitEntityTemplate();
		te.id = "Crypt_0";
		te.level = 0;
		te.viewDataId = "Crypt";
		te.unitType = UnitType.Building;
		
		te.hitpoints = 400;
		te.size = 3;
		te.moveStepDuration = 0; 
		te.sightRange = 0;
		te.priorityTarget = 0;
		
		// Crypt has no attack. Its clone loop scales only hitpoints and effects and never touches
		// hit, which would throw NullReferenceException on this null.
		te.hit = null;
		
		te.hitRange = 0; 
		te.hitCooldown = 0;
		
		// effects
		te.effects = new List< EffectTemplate> { 
			new EffectTemplate{ 
				// effects[0] is the HitSelf effect and effects[1] is the spawn effect. The clone
				// loop casts by these indexes, so this order must be kept.
				actionTemplate = new HitSelfActionTemplate { hitpoints = 10, duration = 0}, 
				actionCooldown = 10, applyLimit = 0, lifetime = 0},
			//spawn Skeletons 
			new EffectTemplate{ 
				actionTemplate = new SpawnActionTemplate { entityTemplate = "Skeleton_0", amount = 3}, 
				actionCooldown = 100, applyLimit = 0, lifetime = 0}
		};

		staticGameData.entityTemplates.Add(te.id, te);

		
		//make other 4 levels
		for (int i=1;i<5;i++)
		{
			teClone = (UnitEntityTemplate)te.MakeClone();
			teClone.id ="Crypt_"+i;
			teClone.level = i;
			// Crypt's 400 hitpoints become 440, 480, 520 and 560.
			teClone.hitpoints = (int)(te.hitpoints*(10+i)/10); 
			((HitSelfActionTemplate)teClone.effects[0].actionTemplate).hitpoints = (int)(((HitSelfActionTemplate)te.effects[0].actionTemplate).hitpoints*(10+i)/10);
			((SpawnActionTemplate)teClone.effects[1].actionTemplate).entityTemplate = "Skeleton_"+i;
			
			// Each Crypt level spawns three skeletons of its own level, with actionCooldown 100.
			staticGameData.entityTemplates.Add(teClone.id, teClone);
		}

		
		//ManaTotem
		te = new UnitEntityTemplate();
		te.id = "ManaTotem_0";
		te.level = 0;
		te.viewDataId = "ManaTotem";
		te.unitType = UnitType.Building;
		
		te.hitpoints = 400;
		te.size = 1;
		te.moveStepDuration = 0; 
		te.sightRange = 0;
		te.priorityTarget = 0;
		
		// Follows the same pattern as Crypt: no attack, the HitSelf effect first and the spawn
		// effect second, here two Gnolls with actionCooldown 120.
		te.hit = null;
		
		te.hitRange = 0; 
		te.hitCooldown = 0;
		
		// effects
		te.effects = new List< EffectTemplate> { 
			new EffectTemplate{ 
				actionTemplate = new HitSelfActionTemplate { hitpoints = 10, duration = 0}, 
				actionCooldown = 10, applyLimit = 0, lifetime = 0},
			//spawn Gnolls 
			new EffectTemplate{ 
				actionTemplate = new SpawnActionTemplate { entityTemplate = "Gnoll_0", amount = 2}, 
				actionCooldown = 120, applyLimit = 0, lifetime = 0}
		};

		staticGameData.entityTemplates.Add(te.id, te);

		
		//make other 4 levels
		for (int i=1;i<5;i++)
		{
			teClone = (UnitEntityTemplate)te.MakeClone();
			teClone.id ="ManaTotem_"+i;
			teClone.level = i;
			teClone.hitpoints = (int)(te.hitpoints*(10+i)/10); 
			((HitSelfActionTemplate)teClone.effects[0].actionTemplate).hitpoints = (int)(((HitSelfActionTemplate)te.effects[0].actionTemplate).hitpoints*(10+i)/10);
			((SpawnActionTemplate)teClone.effects[1].actionTemplate).entityTemplate = "Gnoll_"+i;
			
			// The "Gnoll_"+i id ties each totem level to the gnoll of the same level.
			staticGameData.entityTemplates.Add(teClone.id, teClone);
		}			
		
	}
	
	
		
	/// <summary>
	/// Adds two area kinds at five levels, 10 templates in all. Unlike a unit, an area has a single
	/// actionTemplate, an actionCooldown and a lifetime, and only the action's hitpoints are
	/// rescaled per level.
	/// </summary>
	private static void AddAreaEntities(Games.TR.Data.Static.StaticGameData staticGameData)
	{
		AreaEntityTemplate te, teClone;
		//PoisonArea
		te = new AreaEntityTemplate();
		te.id = "PoisonArea_0";
		te.level = 0;
		te.viewDataId = "PoisonArea";
		te.size = 5;
		// Poison applies a splash hit of 60 with an areaSize equal to the area's size of 5; its
		// levels give 60, 66, 72, 78 and 84.
		te.actionTemplate = new HitActionTemplate{hitType = HitType.Splash, hitpoints = 60, areaSize = 5};
		te.actionCooldown = 10;
		te.lifetime = 50;
		
		staticGameData.entityTemplates.Add(te.id, te);
		
		//make other 4 levels
		for (int i=1;i<5;i++)
		{
			teClone = (AreaEntityTemplate)te.MakeClone();
			teClone.id ="PoisonArea_"+i;
			teClone.level = i;
			((HitActionTemplate)teClone.actionTemplate).hitpoints = (int)(((HitActionTemplate)te.actionTemplate).hitpoints*(10+i)/10);
			
			staticGameData.entityTemplates.Add(teClone.id, teClone);
		}	

		
		

		// HealArea heals through a HealAllyActionTemplate whose areaSize of 7 equals the area's
		// size, and its lifetime is 30 against Poison's 50. Its levels give 100, 110, 120, 130 and
		// 140.
		te = new AreaEntityTemplate();
		te.id = "HealArea_0";
		te.level = 0;
		te.viewDataId = "HealArea";
		te.size = 7;
		te.actionTemplate = new HealAllyActionTemplate{hitpoints = 100, areaSize = 7};
		te.actionCooldown = 10;
		te.lifetime = 30;
		

		staticGameData.entityTemplates.Add(te.id, te);
		
		//make other 4 levels
		for (int i=1;i<5;i++)
		{
			teClone = (AreaEntityTemplate)te.MakeClone();
			teClone.id ="HealArea_"+i;
			teClone.level = i;
			((HealAllyActionTemplate)teClone.actionTemplate).hitpoints = (int)(((HealAllyActionTemplate)te.actionTemplate).hitpoints*(10+i)/10);
			
			// The cast on actionTemplate above must match the type created for HealArea_0; casting
			// to HitActionTemplate there would throw InvalidCastException.
			staticGameData.entityTemplates.Add(teClone.id, teClone);
		}		
		
		
	}
	

}
}
