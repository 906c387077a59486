// Stand-in for Loom, the helper that runs work off the main thread; not its code.
using System;
using System.Threading;

public class Loom
{
    /// <summary>
    /// The stand-in keeps no main-thread queue, so there is nothing to set up.
    /// </summary>
    public static void Initialize()
    {
    }

    /// <summary>
    /// Runs the action on a worker thread.
    /// </summary>
    public static void RunAsync(Action action)
    {
        new Thread(() => action()) { IsBackground = true }.Start();
    }
}
