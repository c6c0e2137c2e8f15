/*
 * Launches Start.dll under the dotnet host with a temporary prefs file holding savedPrefs, feeds
 * in the script, then keeps everything printed in output and the file's final text in prefs before
 * deleting the file.
 */
using System;
using System.Diagnostics;
using System.IO;

// Runs the start on a command script in its own process, with its own PlayerPrefs file.
public class Game
{
    public string output;
    public string prefs;

    public Game(string script, string savedPrefs = "", bool debug = false)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, savedPrefs);
        ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Start.dll"));
        start.ArgumentList.Add("--prefs");
        start.ArgumentList.Add(file);
        if (debug)
            start.ArgumentList.Add("--debug");
        using (Process process = Process.Start(start))
        {
            // Each "; " becomes a line break, so commands go in one per line; closing the input
            // ends the script.
            process.StandardInput.Write(script.Replace("; ", "\n") + "\n");
            process.StandardInput.Close();
            output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
        }
        prefs = File.ReadAllText(file);
        File.Delete(file);
    }

    // What the n-th (from 0) `show` printed.
    public string Shown(int n = 0)
    {
        string[] parts = output.Split("> show\n");
        // parts[0] is the text before the first show, and the next "\n> " echo starts the
        // following command.
        return parts[n + 1].Split("\n> ")[0];
    }
}
