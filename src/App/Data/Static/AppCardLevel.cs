/*
 * Describes one card level, with its template key and the experience and gold it requires, and
 * clones it by copying each field.
 */
using ProtoBuf;

namespace App.Data.Static {
    [ProtoContract]
    public class AppCardLevel {
		[ProtoMember(1)] public string cardTemplate;
		[ProtoMember(2)] public int expRequired;
		[ProtoMember(3)] public int goldRequired;
		
		public AppCardLevel() {}
		
		public AppCardLevel MakeClone() {
			var obj = new AppCardLevel() {
				cardTemplate = cardTemplate,
				expRequired = expRequired,
				goldRequired = goldRequired
			};
			return obj;
		}
    }
}
