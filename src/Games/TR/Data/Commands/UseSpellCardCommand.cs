/*
 * Command to use a spell card at a cell. MakeClone builds a new command, and CopyParametersTo
 * copies the base fields, the card string and a cloned position.
 */
using ProtoBuf;
using Games.TR.Data.Entities;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data.Commands
{
	[ProtoContract]
	public class UseSpellCardCommand : GameCommandBase
	{
		[ProtoMember(1)] public string card;

		[ProtoMember(2)] public CellPoint pos;

		public UseSpellCardCommand()
		{
		}

		public override byte type
		{
			get { return ((byte)GameCommandType.UseSpellCard); }
		}

		public override ProtoOperationRequest MakeClone()
		{
			var clone = new UseSpellCardCommand();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(ProtoOperationRequest targetEvent)
		{
			base.CopyParametersTo(targetEvent);
			var target = (UseSpellCardCommand)targetEvent;
			target.card = card;
			// The position is cloned rather than shared, so moving the clone's pos does not alter
			// this command.
			target.pos = pos.MakeClone();
		}
	}
}
