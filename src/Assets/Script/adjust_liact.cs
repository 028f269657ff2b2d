/*
 * Runs a two-point calibration for each channel from UI labels. For the low and the high point the
 * user enters a real value. The matching setter stores it together with middlewear's current RMS
 * voltage for that channel and writes both into the info label. setStep_ch1 or setStep_ch2 then
 * divides the real span by the measured span, hands the factor to middlewear and saves the label
 * texts to PlayerPrefs.
 */
using UnityEngine;

public class adjust_liact : MonoBehaviour {
    public UILabel label_realLiact1_low;
    public UILabel label_realLiact1_high;

    public UILabel label_realLiact2_low;
    public UILabel label_realLiact2_high;

    public UILabel label_settingInfo_ch1;
    public UILabel label_settingInfo_ch2;

    /// <summary>
    /// -999 stands for a point not yet captured, and it appears as-is in the info text until then.
    /// </summary>
    private float ch1_settingRealLiact_low = -999;
    private float ch1_settingMeasuredLiact_low = -999;

    private float ch1_settingRealLiact_high = -999;
    private float ch1_settingMeasuredLiact_high = -999;

    private float ch2_settingRealLiact_low = -999;
    private float ch2_settingMeasuredLiact_low = -999;

    private float ch2_settingRealLiact_high = -999;
    private float ch2_settingMeasuredLiact_high = -999;
	// Use this for initialization
	void Start () {
        Debug.LogError("ss");
        // Only the label texts come back from PlayerPrefs. The captured numbers stay at -999, so
        // the points have to be captured again in each session.
        loadState();
	}

    private void saveState()
    {
        PlayerPrefs.SetString("panellabel_realLiact1_low", label_realLiact1_low.text);
        PlayerPrefs.SetString("panellabel_realLiact1_high", label_realLiact1_high.text);
        PlayerPrefs.SetString("panellabel_realLiact2_low", label_realLiact2_low.text);
        PlayerPrefs.SetString("panellabel_realLiact2_high", label_realLiact2_high.text);
        PlayerPrefs.SetString("panellabel_info_ch1", label_settingInfo_ch1.text);
        PlayerPrefs.SetString("panellabel_info_ch2", label_settingInfo_ch2.text);
    }

    private void loadState()
    {
        // A missing key gives an empty string, which the setters treat as nothing entered.
        label_realLiact1_low.text = PlayerPrefs.GetString("panellabel_realLiact1_low", string.Empty);
        label_realLiact1_high.text = PlayerPrefs.GetString("panellabel_realLiact1_high", string.Empty);
        label_realLiact2_low.text = PlayerPrefs.GetString("panellabel_realLiact2_low", string.Empty);
        label_realLiact2_high.text = PlayerPrefs.GetString("panellabel_realLiact2_high", string.Empty);
        label_settingInfo_ch1.text = PlayerPrefs.GetString("panellabel_info_ch1", string.Empty);
        label_settingInfo_ch2.text = PlayerPrefs.GetString("panellabel_info_ch2", string.Empty);
    }

    public void setCh1_low()
    {
        string text = label_realLiact1_low.text;
        // An empty label is ignored. Any other text must parse as an integer, or int.Parse throws.
        if (text.Length == 0) return;
        ch1_settingRealLiact_low = int.Parse(text);
        // This reads whatever RMS middlewear computed on its latest Update.
        ch1_settingMeasuredLiact_low = middlewear.Instance.rmsVolt_ch1;
        label_settingInfo_ch1.text = "밑값-> 실제값" + ch1_settingRealLiact_low + "  측정된값" + ch1_settingMeasuredLiact_low + "\n"+ "윗값-> "+"실제값"+ch1_settingRealLiact_high+"  측정된값"+ ch1_settingMeasuredLiact_high;
    }
    public void setCh1_high()
    {
        string text = label_realLiact1_high.text;
        if (text.Length == 0) return;
        ch1_settingRealLiact_high = int.Parse(text);
        ch1_settingMeasuredLiact_high = middlewear.Instance.rmsVolt_ch1;
        label_settingInfo_ch1.text = "밑값-> 실제값" + ch1_settingRealLiact_low + "  측정된값" + ch1_settingMeasuredLiact_low + "\n" + "윗값-> " + "실제값" + ch1_settingRealLiact_high + "  측정된값" + ch1_settingMeasuredLiact_high;
    }

    public void setCh2_low()
    {
        string text = label_realLiact2_low.text;
        if (text.Length == 0) return;
        ch2_settingRealLiact_low = int.Parse(text);
        ch2_settingMeasuredLiact_low = middlewear.Instance.rmsVolt_ch2;
        label_settingInfo_ch2.text = "밑값-> 실제값" + ch2_settingRealLiact_low + "  측정된값" + ch2_settingMeasuredLiact_low + "\n" + "윗값-> " + "실제값" + ch2_settingRealLiact_high + "  측정된값" + ch2_settingMeasuredLiact_high;
    }
    public void setCh2_high()
    {
        string text = label_realLiact2_high.text;
        if (text.Length == 0) return;
        ch2_settingRealLiact_high = int.Parse(text);
        ch2_settingMeasuredLiact_high = middlewear.Instance.rmsVolt_ch2;
        label_settingInfo_ch2.text = "밑값-> 실제값" + ch2_settingRealLiact_low + "  측정된값" + ch2_settingMeasuredLiact_low + "\n" + "윗값-> " + "실제값" + ch2_settingRealLiact_high + "  측정된값" + ch2_settingMeasuredLiact_high;
    }

    public void setStep_ch1()
    {
        float factA = ch1_settingRealLiact_high - ch1_settingRealLiact_low;
        float factB = ch1_settingMeasuredLiact_high - ch1_settingMeasuredLiact_low;
        Debug.LogError("111");
        // Both spans must be positive, meaning the high point lies above the low one in real and
        // measured terms. Otherwise nothing is applied or saved.
        if (factB <= 0 || factA <= 0) return;
        Debug.LogError("222");
        // For example, real values 4 and 20 against measured 0.5 and 2.5 give 16 / 2 = 8 real
        // units per measured unit.
        float factC = factA / factB;
        middlewear.Instance.setLiactStep_ch1(factC);
        saveState();
    }
    public void setStep_ch2()
    {
        float factA = ch2_settingRealLiact_high - ch2_settingRealLiact_low;
        float factB = ch2_settingMeasuredLiact_high - ch2_settingMeasuredLiact_low;
        if (factB <= 0 || factA <= 0) return;
        float factC = factA / factB;
        middlewear.Instance.setLiactStep_ch2(factC);
        saveState();
    }
}
