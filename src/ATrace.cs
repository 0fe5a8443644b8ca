/*
 * Trace log of the network service.
 */
public static class ATrace
{
    public static void Log(string message) => Debuger.Log(message);
}
