/*
 * Sets the panel fields by commands, picks a folder in the folder dialog, then makes a report and
 * checks the written HTML page and PNG capture. It also checks that a report is refused while the
 * graph is drawing or before a folder is chosen.
 */
using System.IO;
using System.Linq;
using Xunit;

// The report: capture, folder dialog, reportMaker.exe.
public class ReportTests : SceneTest
{
    [Fact]
    public void theReportHoldsThePanelsFieldsAndTheCaptureInTheChosenFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "reports of the transformer tests", Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        string[] output = run("panel_Graph.highSideVoltage = 380", "panel_Graph.lowSideVoltage = 220", "panel_Graph.liact = 3.5",
            "panel_parent.openReportPanel", "wait 0.1", "panel_reportMaker.OpenDialog_SelectionFolderPathToSave",
            "input_folderPath.value = " + folder, "FileDialog.select", "label_filepath.text",
            type("label_tranformNumber", "42"), "numberpad.close", "panel_reportMaker.makeReport", "wait 0.5", "label_msg.text",
            "panel_popup.close", "panel_reportMaker.activeSelf", "camera.drawLines");
        string[] next = run("panel_parent.openReportPanel", "wait 0.1", "label_filepath.text");

        // The path label shows three dots and then the folder's last 30 characters.
        Assert.Equal("..." + folder.Substring(folder.Length - 30), output[0]);
        string html = Directory.GetFiles(folder, "*.html").Single();
        Assert.Equal(Path.GetFileNameWithoutExtension(html) + "으로 저장되었습니다", output[1]);
        // After the report, the panel is closed and the lines are drawn again; a second run still
        // shows the chosen folder.
        Assert.Equal(new[] { "False", "True", output[0] }, output[2..].Concat(next));
        string report = File.ReadAllText(html);
        // 380 over 220 is 1.727, which is shown as the ratio 1:1.7; the volts and the liact keep
        // two decimals.
        foreach (string field in new[] { System.DateTime.Now.ToString("yyyy.MM.dd"), "42", "380.00", "220.00", "1:1.7", "문제없음", "3.50" })
            Assert.Contains("<td>" + field + "</td>", report);
        string png = Path.Combine(folder, "temp.png");
        Assert.Contains("<img src=\"" + png + "\">", report);
        // The capture begins with the PNG signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
        Directory.Delete(folder, true);
    }

    [Fact]
    public void noReportWhileDrawingNorWithoutAFolder()
    {
        // While drawing, opening the report panel only shows the popup, and the lines stay hidden
        // until it closes.
        string[] output = run("VirtualDevice.connect", "wait 0.5", "panel_parent.openReportPanel", "label_msg.text", "camera.drawLines",
            "panel_popup.close", "camera.drawLines", "panel_reportMaker.activeSelf",
            "panel_Graph.StopDrawGraph", "panel_parent.openReportPanel", "wait 0.1", "panel_reportMaker.makeReport", "label_msg.text");

        Assert.Equal(new[] { "먼저 'stop' 버튼으로 측정을 멈추어 주세요", "False", "True", "False", "저장될 폴더를 선택해 주세요" }, output);
    }
}
