/*
 * Runs the program through text commands and reads the printed line points of the waveform graph.
 * It checks how each channel's sine maps onto screen heights, that stopping freezes the line, that
 * restarting redraws it and that losing the file clears it. It also checks that the volt and time
 * settings change the scale and sampling, and that a signal past the maximum is clamped to the
 * graph area.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

// The waveform graph and its settings.
public class GraphTests : SceneTest
{
    // the heights of the printed line points, from "(x, y)"
    static float[] heights(string[] points)
    {
        // A point printed as "(0.078, 0.139)" gives 0.139.
        return points.Select(p => float.Parse(p.Trim('(', ')').Split(", ")[1], CultureInfo.InvariantCulture)).ToArray();
    }

    [Fact]
    public void theGraphFollowsBothChannelsWhileDrawingAndIsClearedOnDisconnect()
    {
        after(1.5, () => signal(1, 0.5));
        after(3.2, () => File.Delete("oscilloscope.raw"));
        string[] output = run("VirtualDevice.connect", "wait 1", "camera.linePoints1", "camera.linePoints2", "panel_Graph.StopDrawGraph",
            "wait 1", "camera.linePoints1", "panel_Graph.StartDrawGraph", "wait 0.7", "camera.linePoints1", "wait 1", "camera.linePoints1");

        // Three full prints of 500 points, plus the single line printed after the signal file is
        // deleted at 3.2 s, make 1501; the print after restarting adds 500.
        Assert.Equal(1501 + 500, output.Length);
        float[] ch1 = heights(output[0..500]), ch2 = heights(output[500..1000]), stopped = heights(output[1000..1500]), redrawn = heights(output[1500..2000]);
        Assert.StartsWith("(0.078, ", output[0]);
        Assert.StartsWith("(0.703, ", output[499]);
        // 2 V and 0.5 V against ±2 V over the 400 pixels from 100 up
        Assert.InRange(ch1.Min(), 0.13f, 0.15f);
        Assert.InRange(ch1.Max(), 0.67f, 0.70f);
        Assert.InRange(ch2.Min(), 0.33f, 0.36f);
        Assert.InRange(ch2.Max(), 0.47f, 0.50f);
        // The signal drops to 1 V at 1.5 s, but the line printed while stopped still equals the 2
        // V one.
        Assert.Equal(ch1, stopped);
        // 1 V against ±2 V spans 200 of the 400 pixels, and 200/720 ≈ 0.278.
        Assert.InRange(redrawn.Max() - redrawn.Min(), 0.25f, 0.29f);
        Assert.Single(output[2000..]);
    }

    [Fact]
    public void theSettingsScaleTheGraphSetTheSamplingAndMoveTheMiddleLine()
    {
        string[] output = run("VirtualDevice.connect", "wait 0.5", "pop_maxvolt_ch2.value = 1 V", "panel_Graph.setMaxVolt_ch2",
            "label_maxVolt_ch2.text", "label_minVolt_ch2.text",
            "pop_xLength.value = 10 ms", "panel_Graph.setPresentPriod", "VirtualDevice.getSamplingPeriodMS",
            "pop_xLength.value = 40 ms", "panel_Graph.setPresentPriod", "VirtualDevice.getSamplingPeriodMS",
            "panel_Graph.Caleb2Up", "wait 0.5", "camera.linePoints2");
        string[] next = run("middlewear.calebration2");

        Assert.Equal(new[] { "1.0V", "-1.0V", "45", "52" }, output[0..4]);
        // 0.5 V against ±1 V, the middle line 0.1 V up
        float[] ch2 = heights(output[4..]);
        Assert.InRange(ch2.Min(), 0.23f, 0.25f);
        Assert.InRange(ch2.Max(), 0.50f, 0.53f);
        Assert.Equal(0.1f, float.Parse(next[0], CultureInfo.InvariantCulture), 3);
    }

    [Fact]
    public void aSignalPastTheMaximumVoltIsClampedToTheGraphArea()
    {
        string[] output = run("pop_maxvolt_ch1.value = 1 V", "panel_Graph.setMaxVolt_ch1", "VirtualDevice.connect", "wait 1", "camera.linePoints1");

        float[] ch1 = heights(output);
        Assert.Equal(100f / 720, ch1.Min(), 3);
        Assert.Equal(500f / 720, ch1.Max(), 3);
        // Many points sit exactly on the top edge, where the 2 V peaks are cut off at the 1 V
        // maximum.
        Assert.True(ch1.Count(y => y == ch1.Max()) > 50);
    }
}
