using System;

namespace Example
{
    // Starts the game as Unity would (scene 0), then reads one command a line from standard input.
    public static class Program
    {
        public static void Main()
        {
            // The game's server runs here only as the stand-in: its requests go to this machine.
            if (Environment.GetEnvironmentVariable("WWW_BASE_URL") == null)
            {
                Environment.SetEnvironmentVariable("WWW_BASE_URL", "http://127.0.0.1:5080");
            }
            Host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Host.Command(line))
                {
                    break;
                }
            }
        }
    }
}
