/*
 * Starts the program on a sine signal file and checks each panel through the printed output of
 * commands: connecting and losing the file, the live scaled values and status colours, and
 * pausing. It also covers the scale and 4-20 panels, what they keep for a later run, the popup,
 * the info panel, quitting, and the inputs the panels refuse.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The jobs of the start: connection, live values, the scale and 4-20 panels, popup, info panel and exit.
public class PanelTests : SceneTest
{
    [Fact]
    public void connectHidesTheConnectPanelAndDrawsUntilTheSignalFileIsRemoved()
    {
        after(1.5, () => File.Delete("oscilloscope.raw"));
        string[] output = run("panel_Connect.activeSelf", "panel_Graph.isDraw",
            "VirtualDevice.connect", "wait 0.5", "panel_Connect.activeSelf", "panel_Graph.isDraw",
            "wait 1.5", "panel_Connect.activeSelf", "panel_Graph.isDraw");

        // Deleting the signal file at 1.5 s brings the connect panel back and stops drawing.
        Assert.Equal(new[] { "True", "False", "False", "True", "True", "False" }, output);
    }

    [Fact]
    public void liveValuesShowTheScaledVoltsTheirRatioAndTheStatus()
    {
        PlayerPrefs.SetFloat("scaleV1", 100000);
        PlayerPrefs.SetFloat("scaleV2", 100);
        PlayerPrefs.SetFloat("truth_valueRatio", 4);
        string[] output = run("VirtualDevice.connect", "wait 1.2",
            "label_volt1.text", "label_volt2.text", "ratio.text", "label_ordinary.color", "label_danger.color",
            "panel_currentState.setLiactMode", "wait 0.6", "label_liact1.text", "label_volt1.color", "label_liact1.color");

        // A 2 V sine has an RMS of 2/√2 ≈ 1.414, which times the 100000 scale gives ≈ 141421; the
        // 0.5 V channel gives 0.354 × 100 ≈ 35.4.
        Assert.InRange(number(output[0]), 137000, 145000);
        Assert.InRange(number(output[1]), 33, 37);
        Assert.Equal(output[0] + ":" + output[1], output[2]);
        Assert.Equal(Color.green.ToString(), output[3]);
        Assert.Equal(Color.gray.ToString(), output[4]);
        // After setLiactMode, the liact label reads 1, the volt label turns gray and the liact
        // label turns red.
        Assert.Equal("1", output[5]);
        Assert.Equal(Color.gray.ToString(), output[6]);
        Assert.Equal(Color.red.ToString(), output[7]);
    }

    [Fact]
    public void pauseKeepsTheLabelsAndPauseReadDateKeepsTheValuesUntilResumed()
    {
        after(1.8, () => signal(1, 0.5));
        string[] output = run("middlewear.resumeReadDate", "wait 1", "panel_currentState.setLiactMode", "wait 0.6",
            "panel_currentState.Pause", "middlewear.pauseReadDate", "wait 1.2", "middlewear.rmsVolt_ch1", "labeltest.text",
            "panel_currentState.resume", "middlewear.resumeReadDate", "wait 1", "middlewear.rmsVolt_ch1", "labeltest.text");

        // labeltest's text prints as several lines, and its second line holds the same ch1 RMS.
        // The signal drops to 1 V at 1.8 s, while reading is paused, so the paused value stays
        // near 1.414 and falls to 1/√2 ≈ 0.707 only after resuming.
        Assert.InRange(number(output[0]), 1.35f, 1.48f);
        Assert.Equal(output[0], output[2].Trim());
        Assert.InRange(number(output[10]), 0.65f, 0.76f);
        Assert.Equal(output[10], output[12].Trim());
    }

    [Fact]
    public void theScalePanelTakesTypedValuesAndShowsThemAgainAtTheNextStart()
    {
        run("VirtualDevice.connect", "panel_currentState.openAdjust", "wait 1",
            type("input_Scale_ch1", "200000"), "panel_adjust.setCh1Scale",
            type("input_Scale_ch2", "50"), "panel_adjust.setCh2Scale",
            type("input_truthvalue_ch1", "4000"), type("input_truthvalue_ch2", "1000"), "panel_adjust.setTruthValue",
            type("input_error1", "2"), type("input_error2", "8"), "panel_adjust.setErrorSection");
        string[] output = run("panel_currentState.openAdjust", "wait 0.1",
            "input_Scale_ch1.text", "input_Scale_ch2.text", "input_truthvalue_ch1.text", "input_error2.text",
            "middlewear.truth_valueRatio", "panel_currentState.errorSection2",
            "VirtualDevice.connect", "wait 1.2", "label_volt1.text", "label_volt2.text",
            "input_error1.selected", "numberpad.activeSelf", "panel_adjust.SetActive false", "numberpad.activeSelf");

        // The second run finds the typed fields, the ratio 4000/1000 = 4 and the error section 8
        // kept; with the same signal, the scaled readings come out at the typed 200000 and 50.
        Assert.Equal(new[] { "200000", "50", "4000", "8", "4", "8" }, output[0..6]);
        Assert.InRange(number(output[6]), 199000, 201000);
        Assert.InRange(number(output[7]), 49, 51);
        // Selecting an input shows the numberpad, and hiding the adjust panel hides it again.
        Assert.Equal(new[] { "True", "False" }, output[8..]);
    }

    [Fact]
    public void theLiactPanelSetsTheStepFromTwoMeasuredPointsAndKeepsItsLabels()
    {
        // Both channels start at 1 V and ch1 rises to 2 V at 1.8 s, so the low point is taken at
        // an RMS of ≈ 0.707 and the high point, 1.2 s later, at ≈ 1.414.
        signal(1, 1);
        after(1.8, () => signal(2, 1));
        run("VirtualDevice.connect", "panel_currentState.openAdjustLiact", "wait 1",
            type("label_realLiact1_low", "4"), "panel_adjust_liact.setCh1_low", "wait 1.2",
            type("label_realLiact1_high", "20"), "panel_adjust_liact.setCh1_high", "panel_adjust_liact.setStep_ch1");
        string[] output = run("panel_currentState.openAdjustLiact", "wait 0.1", "middlewear.liact_Step_ch1",
            "label_realLiact1_low.text", "label_realLiact1_high.text", "label_settingInfo_ch1.text");

        // 16 real units over the RMS going from 1/√2 up to 2/√2
        Assert.InRange(number(output[0]), 21f, 24f);
        Assert.Equal(new[] { "4", "20" }, output[1..3]);
        Assert.StartsWith("밑값-> 실제값4  측정된값0.7", output[3]);
    }

    [Fact]
    public void popupInfoPanelAndExit()
    {
        string[] output = run("VirtualDevice.connect", "panel_popup.open", "panel_popup.setText 안내", "label_msg.text", "panel_popup.activeSelf",
            "panel_popup.close", "panel_popup.activeSelf", "btn_openCLose.open", "panel_infotable.activeSelf",
            "btn_openCLose.close", "panel_infotable.activeSelf", "exitManager.quit", "panel_popup.activeSelf");

        // Nothing is printed after exitManager.quit. The device's data stack, read through
        // reflection, then keeps the same count over 200 ms.
        Assert.Equal(new[] { "안내", "True", "False", "True", "False" }, output);
        var stack = typeof(VirtualDevice).GetField("stack_data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        var data = (mystack.ConcurrentStack<byte[]>)stack.GetValue(Singleton<VirtualDevice>.Instance);
        System.Threading.Thread.Sleep(200);
        int count = data.Count;
        System.Threading.Thread.Sleep(200);
        Assert.Equal(count, data.Count);
    }

    [Fact]
    public void theStatusLightFollowsTheErrorSections()
    {
        string[] output = run("panel_currentState.Pause",
            "panel_currentState.setErrorStatus 5", "label_ordinary.color", "label_warn.color", "label_danger.color",
            "panel_currentState.setErrorStatus 7", "label_ordinary.color", "label_warn.color", "label_danger.color",
            "panel_currentState.setErrorStatus 10", "label_ordinary.color", "label_warn.color", "label_danger.color",
            "panel_currentState.setErrorStatus 250", "label_ordinary.color", "label_warn.color", "label_danger.color");

        string green = Color.green.ToString(), yellow = Color.yellow.ToString(), red = Color.red.ToString(), gray = Color.gray.ToString();
        // Errors of 5, 7 and 10 light green, yellow and red in turn; 250 lights none of the three.
        Assert.Equal(new[] { green, gray, gray, gray, yellow, gray, gray, gray, red, gray, gray, gray }, output);
    }

    [Fact]
    public void aStepIsRefusedUnlessBothTheRealAndTheMeasuredHighAreAboveTheLow()
    {
        signal(1, 1);
        after(1.8, () => signal(2, 1));
        string[] output = run("VirtualDevice.connect", "panel_currentState.openAdjustLiact", "wait 1",
            type("label_realLiact1_low", "20"), "panel_adjust_liact.setCh1_low", type("label_realLiact2_low", "4"), "panel_adjust_liact.setCh2_low",
            "wait 1.2",
            type("label_realLiact1_high", "4"), "panel_adjust_liact.setCh1_high", type("label_realLiact2_high", "20"), "panel_adjust_liact.setCh2_high",
            "panel_adjust_liact.setStep_ch1", "panel_adjust_liact.setStep_ch2", "middlewear.liact_Step_ch1", "middlewear.liact_Step_ch2");

        // ch1's real high (4) is below its real low (20), and ch2 stays at 1 V, so its measured
        // high equals its low; both steps stay at 1 and none is written to PlayerPrefs.json.
        Assert.Equal(new[] { "1", "1" }, output);
        Assert.False(File.Exists("PlayerPrefs.json") && File.ReadAllText("PlayerPrefs.json").Contains("liact_Step"));
    }

    [Fact]
    public void aScaleIsLeftAt1WhenTheRmsIs0AndAnEmptyFieldIsIgnored()
    {
        signal(0, 0);
        PlayerPrefs.SetFloat("scaleV1", 3);
        PlayerPrefs.SetFloat("scaleV2", 3);
        string[] output = run("VirtualDevice.connect", "panel_currentState.openAdjust", "panel_currentState.openAdjustLiact", "wait 1",
            type("input_Scale_ch1", "5"), "panel_adjust.setCh1Scale", type("input_Scale_ch2", ""), "panel_adjust.setCh2Scale",
            type("label_realLiact1_low", ""), "panel_adjust_liact.setCh1_low",
            "middlewear.scaleValue1", "middlewear.scaleValue2", "label_settingInfo_ch1.text");

        // With a 0 V signal, typing 5 leaves ch1's scale at 1 rather than the stored 3, the empty
        // ch2 field keeps 3, and the empty real low writes no setting info.
        Assert.Equal(new[] { "1", "3", "" }, output);
    }
}
