using System;
using System.IO;

// The scene and the engine's clock are shared, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Logged
{
    /// <summary>What the action wrote to the console (Debug.Log lands there).</summary>
    public static string While(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}
