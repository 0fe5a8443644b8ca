/*
 * Marker for what a command executes on.
 */
namespace CoreFramework
{
    public interface IMessage
    {
    }
}
