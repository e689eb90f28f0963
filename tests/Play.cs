using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as example/ does, from a fresh engine, and drives it with the example's
/// commands. Standard output (scenes, opened URLs) and the log are kept; the promotion server is
/// unreachable unless a test starts one.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly StringWriter output = new StringWriter(), log = new StringWriter();
    readonly TextWriter stdout = Console.Out, stderr = Console.Error;

    protected Play()
    {
        Console.SetOut(output);
        Console.SetError(log);
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        ProxyTo(((IPEndPoint)closed.LocalEndpoint).Port);
        closed.Stop();
        Example.Start();
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Console.SetError(stderr);
    }

    protected static void ProxyTo(int port)
    {
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Example.Run(command);
    }

    protected static void StartLevel(int level)
    {
        PlayerPrefs.SetInt("levelSelected", level);
        Run("load 1");
    }

    protected static void Bricks(int count)
    {
        for (int i = 0; i < count; i++)
            Run("spawn Brick LoadedBricks");
    }

    protected static GameObject Find(string path) { return Host.Find(path); }

    protected static bool Shown(string path) { return Find(path).activeSelf; }

    protected static string TextOf(string path) { return Find(path).GetComponent<Text>().text; }

    protected static float AngleY(string path) { return Find(path).transform.localEulerAngles.y; }

    protected int Loads(string scene)
    {
        return output.ToString().Split('\n').Count(line => line.Trim() == "scene " + scene);
    }
}
