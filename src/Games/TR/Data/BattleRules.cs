/*
 * Battle configuration on top of BattleRulesBase: map, team size, wall health and rules for each
 * phase. MakeClone creates an empty instance and CopyParametersTo fills it, first with the base
 * fields and then with these.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data
{
	[ProtoContract]
	public class BattleRules : BattleRulesBase
	{
		[ProtoMember(1)] public string mapId;

		[ProtoMember(2)] public int playersPerTeam;

		[ProtoMember(3)] public int wallHealth;

		[ProtoMember(4)] public Dictionary<BattlePhase, BattlePhaseRules> phases;

		public BattleRules()
		{
		}

		public override BattleRulesBase MakeClone()
		{
			var clone = new BattleRules();
			CopyParametersTo(clone);
			return (clone);
		}

		protected override void CopyParametersTo(BattleRulesBase target)
		{
			base.CopyParametersTo(target);
			// The cast throws if target is not a BattleRules, so callers must pass an instance of
			// this type or a subclass.
			var result = (BattleRules)target;
			result.mapId = mapId;
			result.playersPerTeam = playersPerTeam;
			result.wallHealth = wallHealth;
			if (phases != null)
			{
				result.phases = new Dictionary<BattlePhase, BattlePhaseRules>();
				// Each phase's rules are cloned, so the copy's phases can be edited without
				// touching the source.
				foreach (var pair in phases)
					result.phases.Add(pair.Key, pair.Value.MakeClone());
			}
		}
	}
}
