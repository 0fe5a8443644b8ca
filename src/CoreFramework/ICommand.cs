/*
 * A command run with a message.
 */
namespace CoreFramework
{
    public interface ICommand
    {
        void Execute(IMessage message);
    }
}
