namespace Lannovik
{
    public static class Utils
    {
        /// <summary>
        /// Empty until a sign-in sets it.
        /// </summary>
        public static string Access_Token = "";
    }
}
