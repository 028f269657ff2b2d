/*
 * Status panel run by a coroutine that wakes every half second unless paused. It reads middlewear
 * and shows one of two sets: in volt mode, both channels' scaled RMS voltages, their ratio and a
 * three-level error light; otherwise, the raw RMS values. A debug label also lists each channel's
 * RMS, max and min and the error percent. Thresholds load from PlayerPrefs on Start, defaulting to
 * 5 and 10, and are saved whenever they are set. setVoltMode and setLiactMode choose which set
 * updates and which labels are red.
 */
using System.Collections;
using UnityEngine;

public class panel_currentState : Singleton<panel_currentState>
{
    public bool isVoltmode = true;
    public UILabel label_volt1;
    public UILabel label_volt2;
    public UILabel ratio;

    public UILabel label_liact1;
    public UILabel label_liact2;

    public UILabel label_ordinary;
    public UILabel label_warn;
    public UILabel label_danger;

    public UILabel labeltest;

    public bool pause;

    public float errorSection1=0;
    public float errorSection2=0;

    void Start()
    {
        errorSection1 = PlayerPrefs.GetFloat("errorSection1",5);
        errorSection2 = PlayerPrefs.GetFloat("errorSection2",10);
        setVoltMode();
        StartCoroutine("StateUpdate");
    }
    public void setErrorSection(float e1,float e2)
    {
        errorSection1 = e1;
        errorSection2 = e2;
        PlayerPrefs.SetFloat("errorSection1", e1);
        PlayerPrefs.SetFloat("errorSection2", e2);
    }
    /// <summary>
    /// Picks the light from the error percent. Up to errorSection1 is green, strictly between the
    /// two thresholds is yellow, above 200 leaves all lights gray, and anything else is red. With
    /// the defaults 5 and 10: 3 is green, 7 is yellow, 10 and 150 are red, and 250 lights nothing.
    /// </summary>
    public void setErrorStatus(float current_error)//s0~100  0:perfect 100:danger
    {
        

        if (current_error <= errorSection1)
        {
            label_ordinary.color = Color.green;
            label_warn.color = Color.gray;
            label_danger.color = Color.gray;
        }
        else if (current_error > errorSection1 && current_error < errorSection2)
        {
            label_ordinary.color = Color.gray;
            label_warn.color = Color.yellow;
            label_danger.color = Color.gray;
        }
        else if(current_error > 200){
            label_ordinary.color = Color.gray;
            label_warn.color = Color.gray;
            label_danger.color = Color.gray;

        }
        else
        {
            label_ordinary.color = Color.gray;
            label_warn.color = Color.gray;
            label_danger.color = Color.red;
        }




    }






    IEnumerator StateUpdate()
    {
        while (true)
        {
            // While paused, the coroutine yields a single frame and checks again, so resume takes
            // effect on the next frame rather than after a half-second wait.
            if (pause)
            {
                yield return null;
                continue;
            }

            if (isVoltmode)
            {


                int v1 = (int)Singleton<middlewear>.Instance.getScaledSmootedRmsVolt_ch1();
                int v2 = (int)Singleton<middlewear>.Instance.getScaledSmootedRmsVolt_ch2();
                // Readings below 200 on channel 1 and below 2 on channel 2 are shown as 0.
                if (v1 < 200) v1 = 0;
                if (v2 < 2) v2 = 0;
                label_volt1.text = v1 + "";
                label_volt2.text = v2 + "";
                ratio.text = v1 + ":" + v2;
                // Multiplying errorRatio by 100 puts it on the percent scale that the thresholds
                // use.
                setErrorStatus(Singleton<middlewear>.Instance.errorRatio*100);
            }
            else
            {
                label_liact1.text = (int)Singleton<middlewear>.Instance.rmsVolt_ch1 + "";
                label_liact2.text = (int)Singleton<middlewear>.Instance.rmsVolt_ch2 + "";

            }
            labeltest.text = "ch1 (rms,max,min)\n " + Singleton<middlewear>.Instance.rmsVolt_ch1+"\n"+ Singleton<middlewear>.Instance.max_ch1 +"\n"+ Singleton<middlewear>.Instance.min_ch1;
            labeltest.text = labeltest.text + "\nch2 (rms,max,min) \n" + Singleton<middlewear>.Instance.rmsVolt_ch2 +"\n"+ Singleton<middlewear>.Instance.max_ch2+"\n"+ Singleton<middlewear>.Instance.min_ch2;
            labeltest.text = labeltest.text + "\nerror " + Singleton<middlewear>.Instance.errorRatio*100;
            
            yield return new WaitForSeconds(0.5f);
        }
    }
    public void Pause()
    {
    pause = true;
    }
    public void resume()
    {
        pause = false;
    }
    

    public GameObject panel_adjust_liact;
    public GameObject panel_adjust;
    public void openAdjust()
    {
        panel_adjust.SetActive(true);
    }
    public void openAdjustLiact()
    {
        
        panel_adjust_liact.SetActive(true);
    }
   
    // Update is called once per frame
    void Update()
    {
        
    }
    public void setVoltMode()
    {
        isVoltmode = true;
        label_volt1.color = Color.red;
        label_volt2.color = Color.red;
        ratio.color = Color.red;
        label_liact1.color = Color.gray;
        label_liact2.color = Color.gray;
       
    }
    public void setLiactMode()
    {
        isVoltmode = false;
        label_volt1.color = Color.gray;
        label_volt2.color = Color.gray;
        ratio.color = Color.gray;
        label_liact1.color = Color.red;
        label_liact2.color = Color.red;
    }
    public void openVoltScaleadjust()
    {
    }
  




}
