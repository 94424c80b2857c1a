using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The phone the tests run on: the stand-in host's main loop on its own thread, and the lines
/// the host prints.
/// </summary>
public static class Phone
{
    public static readonly string DataDirectory = Path.Combine(Path.GetTempPath(), "quatetia-tests-" + Environment.ProcessId);

    public static readonly List<string> Lines = new List<string>();

    static Phone()
    {
        Environment.SetEnvironmentVariable("APP_DATA_DIRECTORY", DataDirectory);
        Forms.LinePrinted += line => { lock (Lines) Lines.Add(line); };
        new Thread(() =>
        {
            while (true)
            {
                try { MainLooper.Loop(); return; }
                catch (Exception e) { Console.WriteLine($"crash: {e}"); }
            }
        }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Runs f on the main loop and waits for the task it returns.
    /// </summary>
    public static T Run<T>(Func<Task<T>> f)
    {
        var result = new TaskCompletionSource<T>();
        MainLooper.Current.Post(async _ =>
        {
            try { result.SetResult(await f()); }
            catch (Exception e) { result.SetException(e); }
        }, null);
        if (!result.Task.Wait(TimeSpan.FromSeconds(20)))
            throw new TimeoutException();
        return result.Task.Result;
    }

    public static T Run<T>(Func<T> f) => Run(() => Task.FromResult(f()));

    public static void Run(Action action) => Run(() => { action(); return true; });

    public static void Run(Func<Task> f) => Run(async () => { await f(); return true; });

    /// <summary>
    /// Waits until the condition, checked on the main loop, holds.
    /// </summary>
    public static void WaitUntil(Func<bool> condition, int seconds = 20)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!Run(condition))
        {
            if (DateTime.Now > end)
                throw new TimeoutException("condition not met");
            Thread.Sleep(20);
        }
    }
}
