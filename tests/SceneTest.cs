using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the program as the example does: its scene, its frames and its commands, on a signal file in the working directory.
public abstract class SceneTest
{
    protected SceneTest()
    {
        // Every test starts without saved settings and with the default 2 V and 0.5 V signal.
        File.Delete("PlayerPrefs.json");
        File.Delete("oscilloscope.raw");
        signal(2, 0.5);
    }

    // a 1 kHz sine on each channel, with these amplitudes in volts; written in place, the device stays connected
    protected static void signal(double volt1, double volt2)
    {
        var data = new byte[2000];
        for (int i = 0; i < 1000; i++)
        {
            double sine = Math.Sin(2 * Math.PI * i / 100);
            // 0.0768 V per count around 128, so 2 V swings from 102 to 154. Bytes alternate
            // between channel 1 and channel 2.
            data[2 * i] = (byte)Math.Round(128 + volt1 * sine / 0.0768);
            data[2 * i + 1] = (byte)Math.Round(128 + volt2 * sine / 0.0768);
        }
        // Overwriting the file changes the signal without disconnecting, while deleting it
        // disconnects.
        File.WriteAllBytes("oscilloscope.raw", data);
    }

    protected static void after(double seconds, Action action)
    {
        // Timed from the call on a pool thread, not from frames, so waits in run race it.
        Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(_ => action());
    }

    // what the commands print, a line each; a command is a line or an array of lines
    protected static string[] run(params object[] commands)
    {
        var lines = new System.Collections.Generic.List<string>();
        foreach (object command in commands)
            if (command is string[]) lines.AddRange((string[])command);
            else lines.Add((string)command);
        var output = new StringWriter();
        Host.run(new StringReader(string.Join("\n", lines)), output);
        string text = output.ToString();
        // Drops the final newline before splitting, and empty output gives no lines.
        return text.Length == 0 ? new string[0] : text.Substring(0, text.Length - 1).Split('\n');
    }

    protected static float number(string line)
    {
        return float.Parse(line, CultureInfo.InvariantCulture);
    }

    // the digits typed into a label through myinput and the numberpad
    protected static string[] type(string label, string digits)
    {
        var commands = new System.Collections.Generic.List<string> { label + ".selected" };
        // Eight backspaces clear up to eight digits already in the label.
        for (int i = 0; i < 8; i++) commands.Add("numberpad.backspace");
        foreach (char digit in digits) commands.Add("numberpad.num" + digit);
        // Lets a frame take the typed digits before the next command.
        commands.Add("wait 0.05");
        return commands.ToArray();
    }
}
