/*
 * Categories of log message; DebugUtils writes the name in brackets.
 */
namespace Framework.Common.Debugging
{
    public enum DebugType
    {
        Default
    }
}
