 /*
  * Builds a simulated unit from its template: a body and health are always attached, movement and
  * attack only when the template provides them, and template effects become entity effects. Each
  * tick, the unit's behavior runs only during the battle phase, and the base tick runs after it.
  * The entity manager calls TryToDie, which disposes a unit whose hitpoints have reached zero or
  * below. Disposal releases the behavior first and then clears every component reference.
  */
 using System.Collections.Generic;
 using Framework.Common;
 using Framework.GameCore.Data;
 using Games.TR.Data;
 using Games.TR.Data.Effects;
 using Games.TR.Data.Entities;
 using Games.TR.Data.Static;
 using Games.TR.Data.Static.Actions;
 using Games.TR.Data.Static.Entities;
 using Games.TR.Sim.Behaviors;
 using Games.TR.Sim.Components;
 using Games.TR.Sim.Effects;
 using UnitType = Games.TR.Data.UnitType;
 
 namespace Games.TR.Sim.Entities
 {
 	public class UnitEntity : Entity
 	{
         /// <summary>
         /// Create unit entity
         /// </summary>
         /// <param name="template">unit template</param>
         /// <param name="pos">position</param>
         /// <param name="playerId">player (owner) id</param>
         /// <param name="teamId">owner's team id</param>
         /// <param name="simulation">game simulation</param>
         public UnitEntity(UnitEntityTemplate template, CellPoint pos, int playerId, TeamId teamId, GameSimulation simulation) 
             : base(EntityType.Unit, playerId, teamId, simulation)
		{
			this.template = template;

            //add components
            body = new UnitBodyComponent(this, template.size, template.unitType == UnitType.Building);
			body.SetPos(pos);
			AddComponent(body);

			health = new HealthComponent(this, template.hitpoints);
			AddComponent(health);

			// A template without a positive move step duration leaves movement null, and one
			// without a hit leaves attack null; code reading these components must allow for null.
			if (template.moveStepDuration > 0)
			{ 
				 movement = new MovementComponent(this, template.moveStepDuration);
				AddComponent(movement);
			}

			if (template.hit != null)
			{
				attack = new AttackComponent(this, template.hit, template.hitRange, template.hitCooldown);
				AddComponent(attack);
			}

            //add effects
            if (template.effects != null)
            {
                foreach (var effectTemplate in template.effects)
                {
                    _effects.Add(new EntityEffect(effectTemplate, this));	
                }
            }

            //AI
            behavior = new UnitBehavior(this);
		}

		public UnitEntityTemplate template { get; private set; }
		public EntityBehavior behavior { get; private set; }
		public BodyComponent body { get; private set; }
		public HealthComponent health { get; private set; }
		public MovementComponent movement { get; private set; }
		public AttackComponent attack { get; private set; }

		#region ==================== Methods ====================

		/// <summary>
		/// Builds a detached snapshot: the position is cloned and each effect adds its own data, so
		/// the result does not share the body's position object.
		/// </summary>
		public override EntityData GetData()
		{
			var entity = new UnitEntityData
			{
				id = id,
				template = template.id,
				playerId = playerId,
				teamId =teamId,
				pos = body.pos.MakeClone(),
				health = health.hitpoints,
                currentAction = currentAction != null ? currentAction.GetData() : null,
			};
            entity.effects = new List<EffectData>();
            foreach (var e in _effects)
            {
                entity.effects.Add(e.GetData());
            }

			return entity;
		}

		/// <summary>
		/// Returns true when the manager should drop this entity: either it was already disposed,
		/// or its hitpoints are zero or below, in which case it disposes itself first. For example,
		/// a unit hit from 10 down to -2 hitpoints is disposed here and reported as dead.
		/// </summary>
		public override bool TryToDie()
		{
		    if (isDisposed)
		    {
		        return true;
		    }
            //Check hitpoints
            if (health != null && health.hitpoints <= 0)
			{
				Dispose();
		        return true;
			}
			return false;
		}

		public override void ProcessTick()
		{
			if (simulation.time.battlePhase == BattlePhase.Battle)
			{
				behavior.Behave();
			}
			
			//after behavior to allow overcome hit cooldown etc
			base.ProcessTick();
		}

		/// <summary>
		/// Calling this twice does nothing the second time. The behavior is released before base
		/// teardown, and the components are still set while base disposal runs.
		/// </summary>
		public override void Dispose()
		{
		    if (isDisposed)
		    {
		        return;
		    }

            if (behavior != null)
            {
                behavior.Dispose();
                behavior = null;
            }

            base.Dispose();		    

			body = null;
			health = null;
			movement = null;
			attack = null;
			template = null;
		}

		#endregion
	}
}
