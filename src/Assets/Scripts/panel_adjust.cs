/*
 * Adjustment panel for channel scales, reference values and error thresholds, whose labels are
 * edited through the numberpad. Start fills the labels from PlayerPrefs and panel_currentState.
 * Each set method parses the labels, pushes the values to middlewear or panel_currentState, and
 * stores them. Disabling the panel closes the pad.
 */
using UnityEngine;

public class panel_adjust : MonoBehaviour
{

    public UILabel input_Scale_ch1;
    public UILabel input_Scale_ch2;

    public UILabel input_truthvalue_ch1;
    public UILabel input_truthvalue_ch2;

    public UILabel input_error1;
    public UILabel input_error2;

    void OnDisable()
    {

        Singleton<numberpad>.Instance.close();

        
    }
    

    // Use this for initialization
    void Start()
    {

        
        input_Scale_ch1.text = PlayerPrefs.GetInt("curV1",1)+"";
        input_Scale_ch2.text = PlayerPrefs.GetInt("curV2",1)+"";


        input_truthvalue_ch1.text = PlayerPrefs.GetInt("truthvalue_ch1", 200000) + "";
        input_truthvalue_ch2.text = PlayerPrefs.GetInt("truthvalue_ch2", 200) + "";

        input_error1.text = Singleton<panel_currentState>.Instance.errorSection1 + "";
        input_error2.text = Singleton<panel_currentState>.Instance.errorSection2 + "";
       

        
    }

    public void setErrorSection()
    {
        // int.Parse throws on empty or non-numeric text, while the scale setters return early on
        // empty text.
        int err1 = int.Parse(input_error1.text);
        int err2 = int.Parse(input_error2.text);
        
        Singleton<panel_currentState>.Instance.setErrorSection(err1, err2);
    }

    public void setTruthValue()
    {
        int ch1 = int.Parse(input_truthvalue_ch1.text);
        int ch2 = int.Parse(input_truthvalue_ch2.text);
        // The reference ratio is ch1 / ch2, so the defaults 200000 and 200 give 1000. Casting to
        // float avoids integer division.
        Singleton<middlewear>.Instance.set_truthRatio((float)ch1/ch2);
        PlayerPrefs.SetInt("truthvalue_ch1", ch1);
        PlayerPrefs.SetInt("truthvalue_ch2", ch2);

    }
    public void setCh1Scale()
    {
        if (input_Scale_ch1.text.Length == 0) return;
        int curvalue = int.Parse(input_Scale_ch1.text);

        Singleton<middlewear>.Instance.setScaleNow1(curvalue);
        PlayerPrefs.SetInt("curV1", curvalue);
    }
    public void setCh2Scale()
    {
        if (input_Scale_ch2.text.Length == 0) return;
        int curvalue = int.Parse(input_Scale_ch2.text);
        Singleton<middlewear>.Instance.setScaleNow2(curvalue);
        PlayerPrefs.SetInt("curV2", curvalue);
    }
 

  

}
