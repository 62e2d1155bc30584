// Stand-in for the national eHealth servers (security scheme VS, prescription register EER, eOrdering COS and the
// Lexi drug-knowledge service). It plays them on loopback, in memory, for runs and tests of the library here.
using System;
using System.Threading;

namespace EHealthServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8443;
            using (var server = StandIn.Start(port))
            {
                Console.WriteLine("EHealthServer stand-in listening on " + server.BaseUrl);
                if (Console.In.ReadLine() == null)
                {
                    Thread.Sleep(Timeout.Infinite);
                }
            }
        }
    }
}
