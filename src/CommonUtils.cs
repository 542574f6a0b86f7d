/*
 * Thin static helpers that turn a string into UTF-8 bytes and back, and write an error message as
 * one console line.
 */
using System;
using System.Text;

namespace Lannovik
{
    public static class CommonUtils
    {
        public static byte[] EncodeUTF8(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        public static string DecodeUTF8(byte[] data)
        {
            return Encoding.UTF8.GetString(data);
        }

        public static void Error(string message)
        {
            Console.WriteLine(message);
        }
    }
}
