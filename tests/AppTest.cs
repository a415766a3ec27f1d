using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test launches the example's program in a fresh data folder and types its commands.</summary>
public abstract class AppTest : IDisposable
{
    /// <summary>
    /// One server for every test in the process. Its accounts are never cleared between tests, so
    /// each test sets the credits of the account it uses.
    /// </summary>
    protected static readonly CreditsServer Server = new CreditsServer();
    readonly StringWriter output = new StringWriter();
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    static AppTest()
    {
        Scenes.Register(Server.Url);
    }

    protected AppTest()
    {
        // This is set before Launch, so everything the program saves goes into this test's own
        // folder.
        Application.persistentDataPath = folder;
        // Output is captured before Launch, so Output holds everything printed from the launch on.
        Console.SetOut(output);
        Engine.Launch();
    }

    protected string Output => output.ToString();
    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Runs the commands; false once the program has ended.</summary>
    protected static bool Do(params string[] commands)
    {
        // Stops at the first command that ends the program; the commands after it are not run.
        foreach (string command in commands)
            if (!Host.Run(command)) return false;
        return true;
    }

    protected static bool Shown(string name) => Engine.Find(name);

    protected static T Get<T>(string name) where T : class => Engine.Find(name).GetComponent<T>();

    /// <summary>Past the warning, with the privacy policy accepted.</summary>
    protected static void ToStart()
    {
        Do("wait 15", "click Accept");
    }

    /// <summary>Logs in with an account that the test gives these credits.</summary>
    protected static void LogIn(string email, int credits)
    {
        Server.SetCredits(email, credits);
        Do("type Email " + email, "type Name Jean Dupont", "click LogIn");
    }

    public void Dispose()
    {
        // Console goes back to the real standard output. AutoFlush keeps text from waiting in its
        // buffer.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Directory.Delete(folder, true);
    }
}
