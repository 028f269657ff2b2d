/*
 * Opens the report. While the graph is drawing, it hides the line and shows a popup asking to stop
 * first, restoring the line when the popup closes. Otherwise it captures the full screen, then
 * fills and shows panel_reportMaker with the graph panel's voltages, liact and ratio.
 */
using UnityEngine;

public class panel_parent : MonoBehaviour
{
    public void openReportPanel()
    {

        //takescreenShot

        //panel_popup
        if (Singleton<panel_Graph>.Instance.isDraw)
        {
            Singleton<VectorLine>.Instance.drawLines = false;
            Singleton<panel_popup>.Instance.open(onpopupClosed);
            Singleton<panel_popup>.Instance.setText("먼저 'stop' 버튼으로 측정을 멈추어 주세요");
        }
        else
        {
            Singleton<cameraCapture>.Instance.screenShot(new Rect(0,0,Screen.width,Screen.height), OnCameraCaptured);

        }
        
        

        

    }
    void onpopupClosed()
    {
        Singleton<VectorLine>.Instance.drawLines = true;
    }
    void OnCameraCaptured(Texture2D capture)
    {
        float highVolt = Singleton<panel_Graph>.Instance.highSideVoltage;
        float lowVolt = Singleton<panel_Graph>.Instance.lowSideVoltage;
        float liact = Singleton<panel_Graph>.Instance.liact;

        // The ratio text is "1:" followed by r = high / low with one decimal, so 220 and 22 give
        // "1:10.0".
        float r = highVolt / lowVolt;
        Singleton<VectorLine>.Instance.drawLines = false;
        Singleton<panel_reportMaker>.Instance.gameObject.SetActive(true);
        Singleton<panel_reportMaker>.Instance.renewUI(highVolt, lowVolt, liact,"1:"+r.ToString("N1"), "문제없음", capture);
    }
}
