/*
 * Report panel. renewUI fills its labels and graph texture, and the chosen save folder is kept in
 * PlayerPrefs and restored on Start. makeReport writes the graph to temp.png in that folder and
 * launches reportMaker.exe with the label values as quoted arguments. A popup then reports the
 * timestamped name, and closing the popup closes the panel and resumes line drawing.
 */
using UnityEngine;
using Path = System.IO.Path;
using System.Diagnostics;
using DateTime = System.DateTime;

public class panel_reportMaker : Singleton<panel_reportMaker>
{
    public UITexture texture_graph;
    public UILabel label_date;
    public UILabel label_tranformNumber;
    public UILabel label_highVolt;
    public UILabel label_lowVolt;
    public UILabel label_ratio;
    public UILabel label_result;
    public UILabel label_filepath;
    public UILabel label_liactance;
    public UISprite label_graphfile;
    string savefolder = string.Empty;



    void Start()
    {
        savefolder = PlayerPrefs.GetString("folderPath", string.Empty);
        if (savefolder != string.Empty)
        {
            OnSaveFolerSelected(savefolder);

        }
    }
    public void renewUI(float highVolt,float lowVolt,float liactance,string ratio,string result,Texture2D graph)
    {

        label_date.text= DateTime.Now.ToString("yyyy.MM.dd");
        label_highVolt.text = highVolt.ToString("N2");
        label_lowVolt.text = lowVolt.ToString("N2");
        label_liactance.text = liactance.ToString("N2");
        label_ratio.text = ratio;
        label_result.text = result;
        texture_graph.mainTexture = graph;
    }
   
    public void OpenDialog_SelectionFolderPathToSave()
    {
        Singleton<FileDialog>.Instance.openDialogFolder(OnSaveFolerSelected);
    }
    void OnSaveFolerSelected(string path)
    {
        PlayerPrefs.SetString("folderPath", path);
        savefolder = path;
        // Only the displayed text is shortened, to "..." plus the last 30 characters; savefolder
        // keeps the full path.
        if (path.Length > 30) path = "..."+path.Substring(path.Length - 30, 30);
        label_filepath.text = path;
    }
    public void close()
    {
        
        Singleton<VectorLine>.Instance.drawLines = true;
        gameObject.SetActive(false);
    }
    public void makeReport()
    {
        // Without a folder, nothing is written and a popup is shown instead.
        if (savefolder == string.Empty)
        {
            Singleton<panel_popup>.Instance.open();
            Singleton<panel_popup>.Instance.setText("저장될 폴더를 선택해 주세요");
            return;
        }
        string savePath = Path.Combine(savefolder, "temp.png");

        myFunctions.saveTexture_As_PngFile( (Texture2D)texture_graph.mainTexture,savePath);
        
        ProcessStartInfo startInfo= new ProcessStartInfo();
        startInfo.FileName = "reportMaker.exe";
        string time = DateTime.Now.ToString("yyyyMMdd_hh_mm_ss");
        string outputpath = Path.Combine(savefolder, time);
        
  

        // Arguments go in this order: output path, date, label_tranformNumber, high voltage, low
        // voltage, ratio, result, liactance and image path.
        startInfo.Arguments = quote(outputpath) + " " + quote(label_date.text) + " " + quote(label_tranformNumber.text) + " " + quote(label_highVolt.text) + " " + quote(label_lowVolt.text) + " " + quote(label_ratio.text) + " " + quote(label_result.text) +" "+ quote(label_liactance.text) + " " + quote(savePath);
        startInfo.CreateNoWindow = true;
        startInfo.WindowStyle = ProcessWindowStyle.Hidden;
        startInfo.UseShellExecute = false;
        // Process.Start does not wait for the process to finish, so the popup below appears as
        // soon as it is launched.
        Process.Start(startInfo);
        Singleton<panel_popup>.Instance.open(OnPopupClosed_saveComplte);
        Singleton<panel_popup>.Instance.setText(time+"으로 저장되었습니다");
        
    }
    void OnPopupClosed_saveComplte()
    {
        close();
    }
    string quote(string str)
    {
        // Wraps the text in double quotes and escapes embedded quotes with a backslash, treating
        // null as empty. For example, a"b becomes "a\"b".
        return "\"" + (str ?? string.Empty).Replace("\"", "\\\"") + "\"";
    }
   
}
