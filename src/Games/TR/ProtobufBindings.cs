/*
 * Registers this game's concrete rules, data, command and event classes as subtypes of the
 * framework's base classes in the default protobuf-net model. Values declared as a base type then
 * serialize and deserialize as the correct subclass.
 */
using Framework.GameCore.Data;
using Framework.Photon.Data.Battle;
using Games.TR;
using Games.TR.Data;
using Games.TR.Data.Commands;
using Games.TR.Data.Events;
using ProtoBuf.Meta;

namespace Games.TR {
	public static class ProtobufBindings {
		private static bool _isBinded;

		public static void Bind() {
			// Makes repeated calls harmless. The registrations must happen once, and before the
			// model first serializes any of these base types.
			if (_isBinded) {
				return;
			}

			_isBinded = true;

			//register types polymorphic
			var model = RuntimeTypeModel.Default;

			// Tag numbers are scoped to each base type, so 5001 can repeat across bases. Within
			// one base, each tag must stay unique and unchanged, because it identifies the
			// subclass on the wire.
			model[typeof(BattleRulesBase)].AddSubType(5001, typeof(BattleRules));
			model[typeof(GameDataBase)].AddSubType(5001, typeof(GameData));
			model[typeof(BattleResultBase)].AddSubType(5001, typeof(BattleResult));
			model[typeof(PlayerDataBase)].AddSubType(5001, typeof(PlayerData));
			model[typeof(PlayerDescriptionBase)].AddSubType(5001, typeof(PlayerDescription));

			model[typeof(GameCommandBase)].AddSubType(5001, typeof(UseSpellCardCommand));
			model[typeof(GameCommandBase)].AddSubType(5002, typeof(MovePlannedUnitCommand));
			model[typeof(GameCommandBase)].AddSubType(5003, typeof(SurrenderGameCommand));

			model[typeof(GameEventBase)].AddSubType(5001, typeof(ActionAddedEvent));
			model[typeof(GameEventBase)].AddSubType(5002, typeof(ActionCompleteEvent));
			model[typeof(GameEventBase)].AddSubType(5003, typeof(ActionFailedEvent));
			model[typeof(GameEventBase)].AddSubType(5004, typeof(ActionChangedEvent));
			model[typeof(GameEventBase)].AddSubType(5005, typeof(EffectAddedEvent));
			model[typeof(GameEventBase)].AddSubType(5006, typeof(EffectRemovedEvent));
			model[typeof(GameEventBase)].AddSubType(5007, typeof(TimeSyncEvent));
			model[typeof(GameEventBase)].AddSubType(5008, typeof(SpellCardUsedEvent));
			model[typeof(GameEventBase)].AddSubType(5009, typeof(PlannedUnitMovedEvent));
		}
	}
}
