/*
 * Records how a battle ended: the winning team, the end reason, the final tick, per-team scores,
 * team rosters and user ids. MakeClone makes a deep copy in which every dictionary is newly
 * allocated.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
using Framework.GameCore.Data;
using Framework.Photon;


namespace Games.TR.Data
{
	[ProtoContract]
	public class BattleResult : BattleResultBase
	{
		[ProtoMember(1)] public TeamId winnerTeam;

		[ProtoMember(2)] public EndReason reason;

		[ProtoMember(3)] public int tick;

		[ProtoMember(4)] public Dictionary<TeamId, int> teamScores;

		[ProtoMember(5)] public Dictionary<TeamId, List<int>> teams;

		[ProtoMember(6)] public Dictionary<int, string> userIds;

		public BattleResult()
		{
		}

		public override BattleResultBase MakeClone()
		{
			var clone = new BattleResult
			{
				winnerTeam = winnerTeam,
				reason = reason,
				tick = tick
			};
			// Each dictionary is rebuilt only when present, so a null source field leaves the
			// clone's field null.
			if (teamScores != null)
			{
				clone.teamScores = new Dictionary<TeamId, int>();
				foreach (var pair in teamScores)
					clone.teamScores.Add(pair.Key, pair.Value);
			}
			if (teams != null)
			{
				clone.teams = new Dictionary<TeamId, List<int>>();
				// Each roster list is copied as well, so changing a team's list in the clone does
				// not alter the original.
				foreach (var pair in teams)
					clone.teams.Add(pair.Key, new List<int>(pair.Value));
			}
			if (userIds != null)
			{
				clone.userIds = new Dictionary<int, string>();
				foreach (var pair in userIds)
					clone.userIds.Add(pair.Key, pair.Value);
			}
			return (clone);
		}

		public override string ToString()
		{
			// Only the winner and the reason are printed; scores, rosters and user ids are left
			// out.
			return "[battleResult winner=" + winnerTeam + " reason=" + reason + "]";
		}

		/// <summary>
		/// The values are written out explicitly because the enum is serialized by its number.
		/// </summary>
		public enum EndReason
		{
			Unknown = 0,
			Domination = 1,
			Timeout = 2,
			PlayerSurrended = 3
		}
	}
}
