/*
 * A scene object that hosts coroutines for code that is not a component.
 */
public class MonoHelper : MonoSingleton<MonoHelper>
{
}
