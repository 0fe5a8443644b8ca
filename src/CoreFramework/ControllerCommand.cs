/*
 * Plain-class command base whose Execute does nothing unless a subclass overrides it.
 */
namespace CoreFramework
{
    /// <summary>
    /// 非MonoBehaviour，以普通类实现。
    /// </summary>
    public class ControllerCommand : ICommand
    {
        public ControllerCommand()
        {
        }

        public virtual void Execute(IMessage message)
        {
        }
    }
}
