/*
 * The CString namespace of string helpers; its Utils forwards to the game's Utils.
 */
namespace CString
{
    public static class Utils
    {
        public static string FindUrlInString(string targetStr) => global::Utils.FindUrlInString(targetStr);
    }
}
