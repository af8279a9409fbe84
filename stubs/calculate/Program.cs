// Stand-in for calculate.exe, the maker's calculation program that toplu_isler starts after each
// bulk change with the database name, and waits for. It is not rebuilt: it takes the database name
// and exits 0, so that the program runs on.
using System;

namespace calculate
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("calculate: " + (args.Length > 0 ? args[0] : ""));
            return 0;
        }
    }
}
