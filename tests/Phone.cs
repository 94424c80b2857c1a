using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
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

    /// <summary>
    /// What the server on this machine serves, as stubs/server/ lays it out.
    /// </summary>
    public static readonly string ServerDirectory = DataDirectory + "-server";

    public static readonly List<string> Lines = new List<string>();

    private static Exception crash;

    static Phone()
    {
        Environment.SetEnvironmentVariable("APP_DATA_DIRECTORY", DataDirectory);
        var server = new HttpListener();
        var port = new Random().Next(20000, 40000);
        server.Prefixes.Add($"http://127.0.0.1:{port}/");
        server.Start();
        Environment.SetEnvironmentVariable("QUATETIA_SERVER", $"http://127.0.0.1:{port}/");
        Task.Run(async () =>
        {
            while (true)
            {
                var context = await server.GetContextAsync();
                var path = Path.Combine(ServerDirectory, context.Request.Url.AbsolutePath.TrimStart('/'));
                if (File.Exists(path))
                    await context.Response.OutputStream.WriteAsync(File.ReadAllBytes(path));
                else
                    context.Response.StatusCode = 404;
                context.Response.Close();
            }
        });
        Forms.LinePrinted += line => { lock (Lines) Lines.Add(line); };
        new Thread(() =>
        {
            while (true)
            {
                try { MainLooper.Loop(); return; }
                catch (Exception e) { crash = e; }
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
        var e = Interlocked.Exchange(ref crash, null);
        if (e != null)
            throw new Exception("The app crashed on the main loop", e);
        return result.Task.Result;
    }

    public static T Run<T>(Func<T> f) => MainLooper.IsMainThread ? f() : Run(() => Task.FromResult(f()));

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
