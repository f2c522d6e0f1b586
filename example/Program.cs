// The start: reads the command line, builds the VideoHOP scene and runs typed input from standard input (README.md).
using System;

namespace VideoHopExample
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Session session;
            try { session = new Session(args); }
            catch (ArgumentException e) { Console.Error.WriteLine(e.Message); return 2; }
            session.Run();
            return 0;
        }
    }
}
