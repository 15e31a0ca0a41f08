/*
 * One card held by a player: its template, its cooldown and whether it has been used. MakeClone
 * copies all three fields into a new instance.
 */
using ProtoBuf;
using Framework.GameCore.Data;
using Framework.Photon;

namespace Games.TR.Data
{
    [ProtoContract]
    public class CardData
    {
        [ProtoMember(1)]
        public string cardTemplate;

        [ProtoMember(2)]
        public int cooldown;

        [ProtoMember(3)]
        public bool isUsed;

        public CardData()
        {
        }

        public CardData MakeClone()
        {
            var clone = new CardData()
            {
                cardTemplate = cardTemplate,
                cooldown = cooldown,
                isUsed = isUsed
            };

            return(clone);
        }
    }
}
