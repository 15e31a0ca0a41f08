/*
 * Registers the app's derived types with protobuf-net's default runtime model as subtypes of
 * framework base classes. A value declared as the base type is then written with its subtype
 * number and read back as the derived class. Bind must run before any of these types are
 * serialized or deserialized, and a flag makes later calls return early.
 */
using Framework.Photon.Data.Users;
using Framework.Photon;
using App.Data;
using App.Data.Events;
using App.Data.Requests;
using App.Data.Responses;

namespace App {
    public static class ProtobufBindings {
        static private bool _isBinded;

        public static void Bind() {
            if (_isBinded) {
                return;
            }
            _isBinded = true;

            // Subtype numbers are scoped to each base type, which is why 4001 appears under
            // several bases. Within one base, each number must be unique and must stay fixed so
            // stored data can still be read.
            ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(AppUserData)].AddSubType(4001, typeof(TRAppUserData));
            ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(ProtoEvent)].AddSubType(4001, typeof(BattleRewardEvent));

            ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(4001, typeof(SaveBattleDeckOpRequest));
            ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(4002, typeof(SaveBattleHeroesOpRequest));
            ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(4003, typeof(UpgradeCardOpRequest));
            ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(4004, typeof(UpgradeHeroOpRequest));
            ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(4005, typeof(RecoveryHeroOpRequest));
            ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(4006, typeof(AddRewardOpRequest));
            ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(4007, typeof(ChargeChestsOpRequest));
            ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(4008, typeof(OpenChestOpRequest));

            ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(ProtoOperationResponse)].AddSubType(4001, typeof(AddRewardOpResponse));
            ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(ProtoOperationResponse)].AddSubType(4002, typeof(OpenChestOpResponse));
        }
    }
}
