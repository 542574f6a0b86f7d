// Stand-in for the program's hidden string table. It holds no text: every id gives
// string.Empty, so each step that needs a hidden string stops there (see README).
namespace Lannovik.Helpers
{
    internal static class StringTable
    {
        internal static string GetString(int id)
        {
            return string.Empty;
        }
    }
}
