/*
 * Gives a plain class one shared instance, created on first use.
 */
public class Singleton<T> where T : new()
{
    static T _instance;

    public static T Instance => _instance == null ? _instance = new T() : _instance;
}
