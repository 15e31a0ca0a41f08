/*
 * Something that exposes an EventMessenger other code can listen to.
 */
namespace Framework.Common
{
    public interface IHaveEvents
    {
        EventMessenger eventMessenger { get; }
    }
}
