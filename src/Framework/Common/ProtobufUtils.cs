using System.IO;
using ProtoBuf.Meta;

namespace Framework.Common
{
    /// <summary>
    /// protobuf-net with the default model, so the subtypes that the ProtobufBindings register are
    /// written and read polymorphically.
    /// </summary>
    public static class ProtobufUtils
    {
        public static byte[] SerializeObject(object obj)
        {
            using (var stream = new MemoryStream())
            {
                RuntimeTypeModel.Default.Serialize(stream, obj);
                return stream.ToArray();
            }
        }

        public static T DeserializeObject<T>(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                return (T)RuntimeTypeModel.Default.Deserialize(stream, null, typeof(T));
            }
        }
    }
}
