namespace Lannovik
{
    public static class SelfMini
    {
        /// <summary>
        /// Port of the local service on 127.0.0.1.
        /// </summary>
        public const int PORT = 8090;
    }
}
