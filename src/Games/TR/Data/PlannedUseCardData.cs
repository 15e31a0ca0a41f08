/*
 * A planned card use: its own id, owner, team, card id, target cell and slot. MakeClone copies
 * every field and clones the point when there is one.
 */
using ProtoBuf;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data
{
    [ProtoContract]
    public class PlannedUseCardData
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int playerId;
        [ProtoMember(3)] public TeamId teamId;
        [ProtoMember(4)] public string cardId;
        [ProtoMember(5)] public CellPoint point;
        [ProtoMember(6)] public int slotId;

        public PlannedUseCardData()
        {
        }

        public PlannedUseCardData MakeClone()
        {
            // A null point stays null in the clone; otherwise the cell is cloned rather than
            // shared.
            var clone = new PlannedUseCardData
            {
                id = id,
                playerId = playerId,
                teamId = teamId,
                cardId = cardId,
                point = (point == null) ? null : point.MakeClone(),
                slotId = slotId
            };

            return (clone);
        }
    }
}
