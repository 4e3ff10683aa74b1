// Stand-in for the Qarth framework's logger, written for this project from its callers: it writes to the console.
using System;

namespace Qarth
{
    public static class Log
    {
        public static void i(string msg)
        {
            Console.WriteLine("Info: " + msg);
        }

        public static void w(string msg)
        {
            Console.WriteLine("Warning: " + msg);
        }

        public static void e(string msg)
        {
            Console.WriteLine("Error: " + msg);
        }
    }
}
