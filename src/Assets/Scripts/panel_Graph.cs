using UnityEngine;

/// <summary>
/// Drives the graph panel. Popup values set each channel's full-scale voltage and the horizontal
/// period in middlewear, and while drawing is on, each frame sends middlewear's two channel buffers
/// to VectorLine. On Start it fixes the sampling period, applies the current popup selections and
/// subscribes to connection changes. A disconnect then stops drawing and clears the line, and a
/// reconnect restarts drawing. The Caleb buttons forward to middlewear's matching methods.
/// </summary>
public class panel_Graph : Singleton<panel_Graph>
{
    public bool isDraw;
    
   
    public UILabel label_t1Info;
    public UILabel label_t2Info;
    public UILabel label_maxVolt_ch1;
    public UILabel label_minVolt_ch1;
    public UILabel label_maxVolt_ch2;
    public UILabel label_minVolt_ch2;

    public UIPopupList pop_maxvolt_ch1;
    public UIPopupList pop_maxvolt_ch2;
    public UIPopupList pop_xLength;
    public UIToggle toggle_noiseOnOff;

    public float lowSideVoltage;
    public float highSideVoltage;
    public float liact;

    public UISlider slider_trigger_ch1, slider_trigger_ch2;
    


    public void setScaleNow1(float v)
    {
        Singleton<middlewear>.Instance.set_presentmaxVolt_ch1(v);
        
    }
    public void setScaleNow2(float v)
    {
        Singleton<middlewear>.Instance.set_presentmaxVolt_ch2(v);
    }

    //used by ui event
    public void setMaxVolt_ch1()
    {
        // Parses the first space-separated token of the popup text, so "5 V" gives 5. The labels
        // then show the value read back from middlewear as plus and minus, for example 5.0V and
        // -5.0V.
        Singleton<middlewear>.Instance.set_presentmaxVolt_ch1(float.Parse(pop_maxvolt_ch1.value.Split(' ')[0]));

        label_maxVolt_ch1.text = Singleton<middlewear>.Instance.get_presentmaxVolt_ch1().ToString("N1") + "V";
        label_minVolt_ch1.text = "-"+Singleton<middlewear>.Instance.get_presentmaxVolt_ch1().ToString("N1")+"V";
       
    }
    //used by ui event
    public void setMaxVolt_ch2()
    {
        Singleton<middlewear>.Instance.set_presentmaxVolt_ch2(float.Parse(pop_maxvolt_ch2.value.Split(' ')[0]));
        label_maxVolt_ch2.text = Singleton<middlewear>.Instance.get_presentmaxVolt_ch2().ToString("N1") + "V";
        label_minVolt_ch2.text = "-" + Singleton<middlewear>.Instance.get_presentmaxVolt_ch2().ToString("N1") + "V";
    }
    public void setPresentPriod()
    {
        // Parses the first space-separated token of the popup text the same way, as the period.
        Singleton<middlewear>.Instance.setPresentPriod(float.Parse(pop_xLength.value.Split(' ')[0]));
    }
    public void StopDrawGraph()
    {
        isDraw = false;
        Singleton<middlewear>.Instance.graphMake = false;

    }
    public void StartDrawGraph()
    {
        // isDraw gates this panel's Update, and graphMake is the matching flag in middlewear; the
        // start and stop methods always set the two together.
        isDraw = true;
        Singleton<middlewear>.Instance.graphMake = true;
    }


   
    void Start()
    {


        Singleton<VirtualDevice>.Instance.setSamplingPeriod(70);
        setMaxVolt_ch1();
        setMaxVolt_ch2();
        setPresentPriod();

        Singleton<connectionChecker>.Instance.addOnConnectionStateChanged(OnDeviceConnectedStateChanged);

            
    }
    void OnDeviceConnectedStateChanged(bool state)
    {
        if (!state)
        {
            StopDrawGraph();
            // On disconnect, a one-element array takes the place of the channel data.
            Singleton<VectorLine>.Instance.SetValues(new float[1]);
        }
        if (state)
            StartDrawGraph();
    }
    

   

    public void Caleb1Up()
    {
        Singleton<middlewear>.Instance.caleb1Up();
    }
    public void Caleb1Down()
    {
        Singleton<middlewear>.Instance.caleb1Down();
    }
    public void Caleb2Up()
    {
        Singleton<middlewear>.Instance.caleb2Up();
    }
    public void Caleb2Down()
    {
        Singleton<middlewear>.Instance.caleb2Down();
    }
   



    // Update is called once per frame
    void Update()
    {

        if (isDraw)
        {
            float[] graphdata1 = Singleton<middlewear>.Instance.graphdata_ch1;
            float[] graphdata2 = Singleton<middlewear>.Instance.graphdata_ch2;
            
                     
            // Both buffers must exist and have equal length because they are sent as one pair with
            // a single length. Otherwise nothing is sent this frame.
            if(graphdata1!=null&&graphdata2!=null)
             if (graphdata1.Length == graphdata2.Length)  Singleton<VectorLine>.Instance.SetValues(graphdata1, graphdata2, graphdata1.Length);
          
        }

    }
}
