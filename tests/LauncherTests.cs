using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using Xunit;

public class LauncherTests
{
    /// <summary>
    /// Base directory of the test run; the launcher executable is expected here, and the stubs
    /// folder is found relative to it.
    /// </summary>
    static string Dir = AppDomain.CurrentDomain.BaseDirectory;

    /// <summary>
    /// Gives each test its own fresh, empty directory, so a ProgramFiles or data folder never
    /// carries state between tests.
    /// </summary>
    static string Temp()
    {
        string d = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(d);
        return d;
    }
    /// <summary>
    /// The env array holds name/value pairs, so it must have an even length; stdout is redirected
    /// so callers can read what the process prints.
    /// </summary>
    static Process Run(string file, string args, params string[] env)
    {
        var info = new ProcessStartInfo(file, args);
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        for (int i = 0; i < env.Length; i += 2)
        {
            info.EnvironmentVariables[env[i]] = env[i + 1];
        }
        return Process.Start(info);
    }
    static Process Launch(string args, params string[] env)
    {
        return Run("mono", "\"" + Path.Combine(Dir, "EcuStudioOnline.exe") + "\" " + args, env);
    }
    // Finds the launcher's dialog, answers it and gives the exit code.
    static int Answer(Process p)
    {
        // The timeout of 20 seconds bounds the synchronous window search; if it expires, nothing
        // is printed and ReadLine returns null.
        var find = Run("timeout", "20 xdotool search --sync --name \"OBRORO ECU Studio\"");
        string id = find.StandardOutput.ReadLine();
        if (id == null)
        {
            // Kills the launcher before the assertion fails, so the test does not leave a process
            // waiting on an unanswered dialog.
            p.Kill();
        }
        Assert.NotNull(id);
        // Pressing Return confirms the dialog; waiting for xdotool first ensures the key is sent
        // before waiting on the launcher.
        Run("xdotool", "key --window " + id + " Return").WaitForExit();
        p.WaitForExit();
        return p.ExitCode;
    }

    [Fact]
    public void StartOpensPortalInEdge()
    {
        string data = Temp();
        string stubs = Path.GetFullPath(Path.Combine(Dir, "../../../../stubs"));
        // Points ProgramFiles at the stubs folder; MONO_IOMAP=all makes Mono map file paths
        // case-insensitively.
        var p = Launch("", "ProgramFiles", stubs, "MONO_IOMAP", "all", "XDG_DATA_HOME", data);
        Assert.True(p.WaitForExit(30000));
        string output = p.StandardOutput.ReadToEnd();
        string profile = Path.Combine(data, "OBRORO", "ECUStudioOnline", "Browserprofil");
        Assert.Equal(0, p.ExitCode);
        Assert.Contains("msedge --app=https://portal.example/ecu-studio/ --user-data-dir=" + profile + " --no-first-run --no-default-browser-check --disable-extensions", output);
        Assert.True(Directory.Exists(profile));
    }

    [Fact]
    public void WithoutEdgeSaysSoAndExits1()
    {
        string data = Temp();
        // An empty ProgramFiles means no Edge is found; the data folder must stay untouched.
        Assert.Equal(1, Answer(Launch("", "ProgramFiles", Temp(), "XDG_DATA_HOME", data)));
        Assert.False(Directory.Exists(Path.Combine(data, "OBRORO")));
    }

    [Fact]
    public void InstallFailureShowsErrorAndExits1()
    {
        Assert.Equal(1, Answer(Launch("--install", "ProgramFiles", Temp(), "XDG_DATA_HOME", Temp())));
    }

    [Fact]
    public void TextsFollowUiLanguage()
    {
        // Reads the private static text lookup by reflection; it takes an integer text number.
        var t = Type.GetType("EcuStudioOnline, EcuStudioOnline").GetMethod("T", BindingFlags.NonPublic | BindingFlags.Static);
        var old = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Assert.Equal("Die Desktop-Verknüpfung wurde erstellt. Bitte diesen Programmordner anschließend nicht verschieben.", t.Invoke(null, new object[] { 1 }));
            // An unsupported language such as Japanese falls back to the English text.
            CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
            Assert.Equal("Desktop shortcut created. Please do not move this folder afterwards.", t.Invoke(null, new object[] { 1 }));
        }
        finally
        {
            CultureInfo.CurrentUICulture = old;
        }
    }
}
