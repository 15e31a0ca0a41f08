/*
 * Serializable records of timed entity actions, each holding an id, a type, the acting entity, a
 * task state, a start tick and a duration. ActionData is a protobuf-net contract, and its
 * ProtoInclude tags let one stream carry any of the six subclasses, which add fields for spawning,
 * moving, hits, area hits, self hits and healing. Cloning takes two steps: MakeClone creates the
 * concrete type, then CopyParametersTo fills it. Each CopyParametersTo override calls the base
 * copy first and then copies its own fields.
 */
using System.Collections.Generic;
using System.Linq;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using Games.TR.Data.Entities;
using ProtoBuf;

namespace Games.TR.Data.Actions
{
	/// <summary>
	/// The ProtoInclude numbers mark the subclass in serialized data, so they must stay unique and
	/// unchanged for stored data to read back as the same types.
	/// </summary>
	[ProtoContract]
	[ProtoInclude(1001, typeof(SpawnActionData))]
	[ProtoInclude(1002, typeof(MoveActionData))]
	[ProtoInclude(1003, typeof(HitActionData))]
	[ProtoInclude(1004, typeof(SplashHitActionData))]
	[ProtoInclude(1005, typeof(HitSelfActionData))]
	[ProtoInclude(1006, typeof(HealAllyActionData))]
	public class ActionData
	{
		[ProtoMember(1)]
		public int id;

		[ProtoMember(2)]
		public EntityActionType type;

		[ProtoMember(3)]
		public int entityId;

		[ProtoMember(4)]
		public TaskState state;

		[ProtoMember(5)]
		public int startTick;

		[ProtoMember(6)]
		public int duration;

		public ActionData()
		{}

		/// <summary>
		/// A subclass must override this to create its own type; without an override it would clone
		/// as a plain ActionData.
		/// </summary>
		public virtual ActionData MakeClone()
		{
			ActionData clone = new ActionData();
			CopyParametersTo(clone);
			return clone;
		}

		/// <summary>
		/// target must be the concrete type of this object, because each override casts it to its
		/// own class before copying its fields.
		/// </summary>
		protected virtual void CopyParametersTo(ActionData target)
		{
			ActionData clone = target;
			clone.id = this.id;
			clone.type = this.type;
			clone.entityId = this.entityId;
			clone.state = this.state;
			clone.startTick = this.startTick;
			clone.duration = this.duration;
		}

		/// <summary>
		/// Prints the type name, then entityId and id joined by a dot, so entity 3 with action id 7
		/// shows as 3.7.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[ActionData({0}) {2}.{1} tick={3} duration={4}]",
			                     this.GetType().Name,
			                     this.id,
			                     this.entityId,
			                     this.startTick,
			                     this.duration);
		}
	}

	[ProtoContract]
	public class SpawnActionData : ActionData
	{
		/// <summary>
		/// Field numbers start again at 1 in each subclass; protobuf-net keeps them apart from the
		/// base fields by nesting them under the ProtoInclude tag.
		/// </summary>
		[ProtoMember(1)]
		public EntityData newEntity;

		public SpawnActionData()
		{}

		public override ActionData MakeClone()
		{
			SpawnActionData clone = new SpawnActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(ActionData target)
		{
			base.CopyParametersTo(target);
			SpawnActionData clone = (SpawnActionData) target;
			// The clone gets the result of newEntity.MakeClone rather than the same reference, and
			// a null newEntity stays null.
			clone.newEntity = this.newEntity != null ? this.newEntity.MakeClone() : null;
		}

		public override string ToString()
		{
			return string.Format("[SpawnActionData entity={0} tick={1} newEntity={2}]",
			                     this.entityId,
			                     this.startTick,
			                     this.newEntity);
		}
	}

	[ProtoContract]
	public class MoveActionData : ActionData
	{
		[ProtoMember(1)]
		public CellPoint toPos;

		public MoveActionData()
		{}

		public override ActionData MakeClone()
		{
			MoveActionData clone = new MoveActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(ActionData target)
		{
			base.CopyParametersTo(target);
			MoveActionData clone = (MoveActionData) target;
			// toPos goes through CellPoint.MakeClone rather than being assigned directly.
			clone.toPos = this.toPos.MakeClone();
		}

		public override string ToString()
		{
			return string.Format("[MoveActionData entity={0} tick={1} duration={2} toPos={3}]",
			                     this.entityId,
			                     this.startTick,
			                     this.duration,
			                     this.toPos);
		}
	}

	[ProtoContract]
	public class HitActionData : ActionData
	{
		[ProtoMember(1)]
		public int targetEntity;

		[ProtoMember(2)]
		public int hitpoints;

		[ProtoMember(3)]
		public bool lastHit;

		public HitActionData()
		{}

		public override ActionData MakeClone()
		{
			HitActionData clone = new HitActionData();
			CopyParametersTo(clone);
			return clone;
		}

		/// <summary>
		/// The three extra fields are plain values and are copied directly after the base fields.
		/// </summary>
		protected override void CopyParametersTo(ActionData target)
		{
			base.CopyParametersTo(target);

			HitActionData clone = (HitActionData) target;
			clone.targetEntity = this.targetEntity;
			clone.hitpoints = this.hitpoints;
			clone.lastHit = this.lastHit;
		}

		public override string ToString()
		{
			return string.Format("[HitActionData entity={0} tick={1} duration={2} target={3} hitpoints={4} lastHit={5}]",
			                     this.entityId,
			                     this.startTick,
			                     this.duration,
			                     this.targetEntity,
			                     this.hitpoints,
			                     this.lastHit);
		}
	}
	
	[ProtoContract]
	public class SplashHitActionData : ActionData
	{
		[ProtoMember(1)]
		public CellPoint targetPoint;

		[ProtoMember(2)]
		public int hitpoints;

		[ProtoMember(3)]
		public int areaSize;

		[ProtoMember(4)]
		public List<int> targets;

		[ProtoMember(5)]
		public List<bool> lastHits;
		
		public SplashHitActionData()
		{}

		public override ActionData MakeClone()
		{
			SplashHitActionData clone = new SplashHitActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(ActionData target)
		{
			base.CopyParametersTo(target);

			SplashHitActionData clone = (SplashHitActionData) target;
			clone.targetPoint = this.targetPoint.MakeClone();
			clone.hitpoints = this.hitpoints;
			clone.areaSize = this.areaSize;
			// Each list is copied into a new list, so later changes to the clone's lists leave the
			// original's untouched; a null list leaves the clone's field null.
			if (this.targets != null)
			{
				clone.targets = new List<int>(this.targets);
			}
			if (this.lastHits != null)
			{
				clone.lastHits = new List<bool>(this.lastHits);
			}
		}

		public override string ToString()
		{
			// The lists print joined by commas, so targets 4 and 9 show as 4,9, and a null list
			// prints as nothing.
			return string.Format("[SplashHitActionData entity={0} tick={1} duration={2} targetPoint={3} hitpoints={4} areaSize={5} targets={6} lastHits={7}]",
			                     this.entityId,
			                     this.startTick,
			                     this.duration,
			                     this.targetPoint,
			                     this.hitpoints,
			                     this.areaSize,
			                     this.targets != null ? string.Join(",", targets.Select(e => e.ToString()).ToArray()) : null,
			                     this.lastHits != null ? string.Join(",", lastHits.Select(e => e.ToString()).ToArray()) : null);
		}
	}

	[ProtoContract]
	public class HitSelfActionData : ActionData
	{
		[ProtoMember(1)]
		public int hitpoints;

		[ProtoMember(2)]
		public bool lastHit;

		public HitSelfActionData()
		{}

		public override ActionData MakeClone()
		{
			HitSelfActionData clone = new HitSelfActionData();
			CopyParametersTo(clone);
			return clone;
		}

		/// <summary>
		/// Only hitpoints and lastHit are added; this subclass has no target field.
		/// </summary>
		protected override void CopyParametersTo(ActionData target)
		{
			base.CopyParametersTo(target);

			HitSelfActionData clone = (HitSelfActionData) target;
			clone.hitpoints = this.hitpoints;
			clone.lastHit = this.lastHit;
		}

		public override string ToString()
		{
			return string.Format("[HitSelfActionData entity={0} tick={1} duration={2} hitpoints={3} lastHit={4}]",
			                     this.entityId,
			                     this.startTick,
			                     this.duration,
			                     this.hitpoints,
			                     this.lastHit);
		}
	}

	[ProtoContract]
	public class HealAllyActionData : ActionData
	{
		[ProtoMember(1)]
		public CellPoint targetPoint;

		[ProtoMember(2)]
		public int hitpoints;

		[ProtoMember(3)]
		public int areaSize;

		[ProtoMember(4)]
		public List<int> targets;

		public HealAllyActionData()
		{}

		public override ActionData MakeClone()
		{
			HealAllyActionData clone = new HealAllyActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(ActionData target)
		{
			base.CopyParametersTo(target);

			HealAllyActionData clone = (HealAllyActionData) target;
			clone.targetPoint = this.targetPoint.MakeClone();
			clone.hitpoints = this.hitpoints;
			clone.areaSize = this.areaSize;
			// The targets are copied one by one into a new list, with the same result as the list
			// constructor used in SplashHitActionData; a null list stays null.
			if (this.targets != null)
			{
				clone.targets = new List<int>();
				foreach (var item in targets)
				{
					clone.targets.Add(item);
				}
			}
		}

		public override string ToString()
		{
			// targets prints comma-joined in the same way as in SplashHitActionData, and a null
			// list prints as nothing.
			return string.Format("[HealAllyActionData entity={0} tick={1} duration={2} targetPoint={3} hitpoints={4} areaSize={5} targets={6}]",
			                     this.entityId,
			                     this.startTick,
			                     this.duration,
			                     this.targetPoint,
			                     this.hitpoints,
			                     this.areaSize,
			                     this.targets != null ? string.Join(",", targets.Select(e => e.ToString()).ToArray()) : null);
		}
	}
}
