/*
 * Holds one card's protobuf-serialized state: template id, level and experience points. MakeClone
 * copies these three value fields into a new instance. Field tags 1 to 3 define the wire layout,
 * so renumbering them breaks data already serialized.
 */
using ProtoBuf;


namespace App.Data
{
    [ProtoContract]
    public class AppCardData
    {
        [ProtoMember(1)]
        public string templateId;
        [ProtoMember(2)]
        public int level;
        [ProtoMember(3)]
        public int expPoints;

        public AppCardData()
        {            
        }    
        
        public AppCardData MakeClone()
        {
            var cardData = new AppCardData
            {
                templateId = this.templateId,
                level = this.level,
                expPoints = this.expPoints
            };
            return cardData;
        }

        public override string ToString()
        {
            return string.Format("[AppCardData templateId={0} level={1} expPoints={2}]", templateId, level, expPoints);
        }
    }
}
