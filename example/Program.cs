using System;

namespace Example
{
    // Starts the game as Unity would (scene 0), then reads one command a line from standard input.
    public static class Program
    {
        public static void Main()
        {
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
