/*
 * Command asking to move a planned card to another slot; the type property reports its
 * GameCommandType. Cloning creates an empty command, copies the base fields, then copies the card
 * id and the slot id.
 */
using ProtoBuf;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data.Commands
{
	[ProtoContract]
	public class MovePlannedUnitCommand : GameCommandBase
	{
		[ProtoMember(1)] public int plannedCardId;

		[ProtoMember(2)] public int slotId;

		public MovePlannedUnitCommand()
		{
		}

		public override byte type
		{
			get { return ((byte)GameCommandType.MovePlannedUnit); }
		}

		public override ProtoOperationRequest MakeClone()
		{
			var clone = new MovePlannedUnitCommand();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(ProtoOperationRequest targetEvent)
		{
			base.CopyParametersTo(targetEvent);
			var target = (MovePlannedUnitCommand)targetEvent;
			target.plannedCardId = plannedCardId;
			target.slotId = slotId;
		}
	}
}
