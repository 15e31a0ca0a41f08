/*
 * Issues an entity's attacks and enforces the delay between them. DoHit turns the hit template
 * into either a splash action at a cell or a direct hit action on an entity, and ProcessTick
 * counts the cooldown down by one each tick.
 */
using Games.TR.Data;
using Games.TR.Data.Static.Actions;
using Games.TR.Sim.Actions;
using Games.TR.Sim.Entities;
using Framework.GameCore.Data;
using System;

namespace Games.TR.Sim.Components
{
	public class AttackComponent : EntityComponent
	{
		public AttackComponent(Entity entity, HitActionTemplate hitTemplate, int range, int cooldown)
			: base (entity, EntityComponentType.AttackComponent)
		{
			this.hitTemplate = hitTemplate;
			this.range = range;
			maxCooldown = cooldown;
		}

		public HitActionTemplate hitTemplate { get; private set; }
		public int range { get; private set; }
		public int maxCooldown { get; private set; }
		public int cooldown { get; private set; }

		public void DoHit(Entity targetEntity)
		{
			// Callers must wait for the cooldown to reach zero; hitting early throws.
			if (cooldown > 0)
				throw new Exception();

			// With maxCooldown 3, the next hit is allowed after three ProcessTick calls.
			cooldown = maxCooldown;

			if (hitTemplate.hitType == HitType.Splash)
			{
				CellPoint targetPos;
				// Against a wall, the splash lands at the attacker's own x on the wall's z row;
				// against a unit, it lands at the unit's body position.
				if (targetEntity is WallEntity)
					targetPos = new CellPoint(entity.GetComponent<BodyComponent>(EntityComponentType.BodyComponent).pos.x, ((WallEntity)targetEntity).body.pos.z);
				else
					targetPos = ((UnitEntity)targetEntity).body.pos;

				entity.AddAction(new SplashHitAction(entity, targetPos, hitTemplate.areaSize, hitTemplate.hitpoints, hitTemplate.duration));
			}
			else
				entity.AddAction(new HitAction(entity, targetEntity, hitTemplate.hitpoints, hitTemplate.duration));
		}

		public override void ProcessTick()
		{
			if (cooldown > 0)
				cooldown -= 1;
		}

		public override void Dispose()
		{
			if (isDisposed)
				return;

			base.Dispose();
			hitTemplate = null;
		}
	}
}
