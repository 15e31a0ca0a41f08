/*
 * Command with no payload of its own that signals surrender. The type property identifies it, and
 * cloning copies only what the base class holds.
 */
using ProtoBuf;
using Framework.Photon;

namespace Games.TR.Data.Commands
{
	[ProtoContract]
	public class SurrenderGameCommand : Framework.GameCore.Data.GameCommandBase
	{
		public SurrenderGameCommand()
		{
		}

		public override byte type
		{
			get { return ((byte)GameCommandType.SurrenderGameCommand); }
		}

		public override ProtoOperationRequest MakeClone()
		{
			var clone = new SurrenderGameCommand();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(ProtoOperationRequest targetEvent)
		{
			base.CopyParametersTo(targetEvent);
		}
	}
}
