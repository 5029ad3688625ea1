// Does Unity's part for the game: the start. It loads scene 0 and plays the commands read on
// standard input, one a line, until `quit` or the end of input.
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
            {
                data = args[i + 1];
            }
        }
        Commands.Start(data);

        string line;
        while ((line = System.Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                string output = Commands.Run(line);
                if (output.Length > 0)
                {
                    System.Console.WriteLine(output);
                }
            }
            catch (System.Exception e)
            {
                System.Console.Error.WriteLine("error: " + e);
            }
        }
        // Unity saves PlayerPrefs when the application quits.
        PlayerPrefs.Save();
        return 0;
    }
}
