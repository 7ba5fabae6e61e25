/*
 * Static array of message strings holding a single entry.
 */
namespace Tetrangle
{
    static class NameList
    {
        public static string[] Messages = 
        {
            "大熊猫",
        };
    }
}
