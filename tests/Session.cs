using System;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

internal static class Session
{
    /// <summary>Opens a window with the given input lines on standard input and returns what it printed.</summary>
    internal static string Run(string input, Action open)
    {
        var output = new StringWriter();
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        open();
        return output.ToString();
    }

    /// <summary>Runs in a new empty working folder, where the program keeps its files.</summary>
    internal static void InTempFolder(Action run)
    {
        string outer = Environment.CurrentDirectory;
        Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
        try
        {
            run();
        }
        finally
        {
            Environment.CurrentDirectory = outer;
        }
    }

    internal static unsafe double Double(void* instance, int offset) => *(double*)((byte*)instance + offset);

    internal static unsafe int Int(void* instance, int offset) => *(int*)((byte*)instance + offset);

    internal static unsafe string Text(void* instance, int offset) => Module1.CStringText((ATL.CStringT*)((byte*)instance + offset));
}
