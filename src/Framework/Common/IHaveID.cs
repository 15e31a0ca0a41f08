/*
 * Something with an id, which ItemCollection uses as its key.
 */
namespace Framework.Common
{
    public interface IHaveID<T>
    {
        T id { get; }
    }
}
