/*
 * Turns the device's newest raw sample buffer into per-channel measurements each frame. Update
 * splits the interleaved bytes into two channels of mean-removed volts and computes RMS, maximum
 * and minimum. It feeds each RMS into a ten-value average and compares the channel RMS ratio with
 * truth_valueRatio. When graphMake is set, it also builds 500-point graph arrays in the 0..1
 * range. Settings are written to PlayerPrefs by their setters and read back in Start, which also
 * sets the device sampling period.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class middlewear : Singleton<middlewear>
{
    //두 채널 RMS 비율의 오차율이다.
    public float errorRatio = 0;

    public float max_ch1 = 0;
    public float min_ch1 = 0;
    /// <summary>
    /// This volt offset is added to the graph midline, and the caleb buttons move it in steps of
    /// 0.1.
    /// </summary>
    public float calebration1 = 0;

    public float max_ch2 = 0;
    public float min_ch2 = 0;
    public float calebration2 = 0;

    public bool graphMake;
    public bool noizeFilter;


    public float[] graphdata_ch1 = null;
    public float[] graphdata_ch2 = null;

    //4-20 리액트의 채널에 따른 밸류 값 조정
    public float liact_Step_ch1 = 1;
    public float liact_Step_ch2 = 1;


    /// <summary>
    /// This is the expected value of rmsVolt_ch1 / rmsVolt_ch2 and serves as the reference for
    /// errorRatio.
    /// </summary>
    public float truth_valueRatio = 10000;

    //채널별 주파수값, 측정 값, 표시 최대전압, 스케일 값을 담을 공간을 마련한다.
    public float freq_ch1 = -9999;
    /// <summary>
    /// Stays at -9999 until Update processes the first buffer.
    /// </summary>
    public float rmsVolt_ch1 = -9999;
    /// <summary>
    /// These volts, above or below the midline, map to the top and bottom of the graph.
    /// </summary>
    public float presentmaxVolt_ch1 = 2;
    public float scaleValue1 = 1;

    public float freq_ch2 = -9999;
    public float rmsVolt_ch2 = -9999;
    public float presentmaxVolt_ch2 = 2;
    public float scaleValue2 = 1;

    //화면에 표시할 시간(ms)이다.
    float presentedPreiodMS = 30;

    //크기가 제한된 큐로서 최근 값들의 평균을 구하는 데 사용한다.
    class limitedQueue
    {
        LinkedList<float> q = new LinkedList<float>();
        int limit = 10;
        public limitedQueue(int size)
        {
            limit = size;
        }

        public void enqueue(float v)
        {
            //가득 차면 가장 오래된 값을 지운다.
            if (q.Count == limit)
                q.RemoveLast();
            // The newest value goes to the front, so RemoveLast drops the oldest. With a limit of
            // 10, the eleventh value pushes out the first.
            q.AddFirst(v);
        }

        public float getAvr()
        {
            float sum = 0;
            foreach (float f in q)
            {
                sum += f;
            }
            // With no values, the float division 0 / 0 yields NaN.
            return sum / q.Count;
        }
    }

    private limitedQueue rmsQueue_ch1 = new limitedQueue(10);
    private limitedQueue rmsQueue_ch2 = new limitedQueue(10);

    public float samplingLengthMs = 100;

    public void setLiactStep_ch1(float step)
    {
        liact_Step_ch1 = step;
        PlayerPrefs.SetFloat("liact_Step_ch1", liact_Step_ch1);
    }
    public void setLiactStep_ch2(float step)
    {
        liact_Step_ch2 = step;
        PlayerPrefs.SetFloat("liact_Step_ch2", liact_Step_ch2);
    }

    public void setScaleNow1(float realValue)
    {
        // A zero reading resets the scale to 1 without saving it.
        if (rmsVolt_ch1 == 0)
        {
            scaleValue1 = 1;
            return;
        }
        // The scale is real divided by measured. A real 220 against an RMS of 2.2 gives 100, which
        // the getScaled methods multiply by.
        scaleValue1 = realValue / rmsVolt_ch1;
        PlayerPrefs.SetFloat("scaleV1", scaleValue1);
    }
    public void setScaleNow2(float realValue)
    {
        if (rmsVolt_ch2 == 0)
        {
            scaleValue2 = 1;
            return;
        }
        scaleValue2 = realValue / rmsVolt_ch2;
        PlayerPrefs.SetFloat("scaleV2", scaleValue2);
    }

    void Start()
    {
        calebration1 = PlayerPrefs.GetFloat("calebration1", 0);
        calebration2 = PlayerPrefs.GetFloat("calebration2", 0);
        presentmaxVolt_ch1 = PlayerPrefs.GetFloat("presentmaxVolt_ch1", 2);
        presentmaxVolt_ch2 = PlayerPrefs.GetFloat("presentmaxVolt_ch2", 2);

        presentedPreiodMS = PlayerPrefs.GetFloat("presentedPreiodMS", 30);

        scaleValue1 = PlayerPrefs.GetFloat("scaleV1", 1);
        scaleValue2 = PlayerPrefs.GetFloat("scaleV2", 1);
        truth_valueRatio = PlayerPrefs.GetFloat("truth_valueRatio", 10000);


        liact_Step_ch1 = PlayerPrefs.GetFloat("liact_Step_ch1", 1);
        liact_Step_ch2 = PlayerPrefs.GetFloat("liact_Step_ch2", 1);

        // With the defaults, this requests max(100, 30 * 1.3 = 39) = 100 ms.
        Singleton<VirtualDevice>.Instance.setSamplingPeriod(Math.Max(samplingLengthMs, presentedPreiodMS * 1.3));
    }

    public float get_presentmaxVolt_ch1() { return presentmaxVolt_ch1; }
    public float get_presentmaxVolt_ch2() { return presentmaxVolt_ch2; }
    public float getPresentPriod() { return presentedPreiodMS; }

    public void set_truthRatio(float v)
    {
        truth_valueRatio = v;
        PlayerPrefs.SetFloat("truth_valueRatio", truth_valueRatio);
    }
    public void set_presentmaxVolt_ch1(float v)
    {
        presentmaxVolt_ch1 = v;
        PlayerPrefs.SetFloat("presentmaxVolt_ch1", presentmaxVolt_ch1);
    }

    public void set_presentmaxVolt_ch2(float v)
    {
        presentmaxVolt_ch2 = v;
        PlayerPrefs.SetFloat("presentmaxVolt_ch2", presentmaxVolt_ch2);
    }
    /// <summary>
    /// Unlike Start, this does not apply samplingLengthMs, so 50 ms requests 65 ms.
    /// </summary>
    public void setPresentPriod(float v)
    {
        presentedPreiodMS = v;
        PlayerPrefs.SetFloat("presentedPreiodMS", presentedPreiodMS);
        //표시 시간이 30ms 미만이면 샘플링 시간을 45ms로 고정하고, 아니면 표시 시간의 1.3배로 한다.
        if (presentedPreiodMS < 30) VirtualDevice.Instance.setSamplingPeriod(45);
        else VirtualDevice.Instance.setSamplingPeriod(presentedPreiodMS * 1.3);
    }

    public void caleb1Up()
    {
        calebration1 += 0.1f;
        PlayerPrefs.SetFloat("calebration1", calebration1);
    }

    public void caleb1Down()
    {
        calebration1 -= 0.1f;
        PlayerPrefs.SetFloat("calebration1", calebration1);
    }

    public void caleb2Up()
    {
        calebration2 += 0.1f;
        PlayerPrefs.SetFloat("calebration2", calebration2);
    }

    public void caleb2Down()
    {
        calebration2 -= 0.1f;
        PlayerPrefs.SetFloat("calebration2", calebration2);
    }

    //마이크로초(us)를 Hz, kHz로 바꾼다.
    double usToHz(double us)
    {
        // Converts a period in microseconds to a frequency. For example, 250 us gives 4000 Hz, and
        // usToKHz gives 4.
        return 1.0 / (us * 0.000001);
    }

    double usToKHz(double us)
    {
        return usToHz(us) * 0.001;
    }

    public void pauseReadDate()
    {
        VirtualDevice.Instance.pauseReadData();
    }

    public void resumeReadDate()
    {
        VirtualDevice.Instance.resumeReadData();
    }


    float[] getGraphData(byte[] originData, int startPos, int length, int finalLength, ref float maxVolt,ref float minVolt,float refMaxVolt,float avrData,float calebVolt)
    {
        float curAvr = 0;
        int curMax = 0;
        int curMin = Byte.MaxValue;


        // Too little data returns null. A window that would run past the end restarts at index 0.
        if (originData.Length < length) { return null; }
        if (originData.Length - startPos < length) { startPos = 0; }
        
        //원본 데이터의 일부를 잘라 그래프 길이만큼 다운스케일한다.
        byte[] _tempData = myFunctions.getDownScaledData(myFunctions.subArray(originData, startPos, length), finalLength,ref curAvr,ref curMin,ref curMax);

        //가로선(중간값)의 위치를 평균값에 보정 전압을 더해 정한다.
        float _logicMiddle = VirtualDevice.Data2Volt((int)avrData) + calebVolt;

        minVolt = 9999;
        maxVolt = -9999;

        float[] graph = new float[_tempData.Length];
        //각 데이터를 전압으로 바꾸고 그래프 비율로 변환한다.
        for (int i = 0; i < _tempData.Length; i++)
        {
            float _volt = VirtualDevice.Data2Volt(_tempData[i]);
            // volt2RatioOfAC puts the midline at 0.5, and refMaxVolt above or below it at 1 or 0.
            graph[i] = volt2RatioOfAC(_volt, _logicMiddle,refMaxVolt);
            if (graph[i] > 1 && i != 0 && noizeFilter) graph[i] = graph[i - 1];

            //최대값과 최소값을 기록한다.
            if (_volt > maxVolt) maxVolt = _volt;
            if (_volt < minVolt) minVolt = _volt;
        }

        // The extremes are reported relative to the midline, not as absolute volts.
        minVolt = minVolt - _logicMiddle;
        maxVolt = maxVolt - _logicMiddle;

        return graph;
    }

    //표시 시간(ms)에 해당하는 길이만큼 그래프 데이터를 만든다.
    float[] getGraphDataFromIndex(byte[] originData, int startPos, double ms, int graphLength, ref float maxVolt, ref float minVolt, float refMaxVolt)
    {
        // The bytes for the requested time, divided by the number of enabled channels, give the
        // samples per channel.
        int length = VirtualDevice.Instance.getRequiredBufferLength(ms) / VirtualDevice.Instance.getEnabledChanelCount();
        float curAvr = 0;
        int curMax = 0;
        int curMin = Byte.MaxValue;


        if (originData.Length < length) { return null; }
        if (originData.Length - startPos < length) { startPos = 0; }

        byte[] _tempData = myFunctions.getDownScaledData(myFunctions.subArray(originData, startPos, length), graphLength, ref curAvr, ref curMin, ref curMax);

        //가로선(중간값)의 위치를 평균값으로 정한다.
        float _logicMiddle = VirtualDevice.Data2Volt((int)curAvr);

        minVolt = 9999;
        maxVolt = -9999;

        float[] graph = new float[_tempData.Length];
        //각 데이터를 전압으로 바꾸고 그래프 비율로 변환한다.
        for (int i = 0; i < _tempData.Length; i++)
        {
            float _volt = VirtualDevice.Data2Volt(_tempData[i]);
            graph[i] = volt2RatioOfAC(_volt, _logicMiddle, refMaxVolt);
            if (graph[i] > 1 && i != 0) graph[i] = graph[i - 1];

            //최대값과 최소값을 기록한다.
            if (_volt > maxVolt) maxVolt = _volt;
            if (_volt < minVolt) minVolt = _volt;
        }
        minVolt = minVolt - _logicMiddle;
        maxVolt = maxVolt - _logicMiddle;

        return graph;
    }

    //전압을 평균 전압 기준의 0~1 비율로 변환한다.
    float volt2RatioOfAC(float volt, float avrageVoltage,float maxVolatage)
    {
        // For example, maxVolatage 2 and a volt 1 above the average give 1 / 4 + 0.5 = 0.75. A
        // volt 3 above gives 1.25, clamped to 1.
        float sub = (volt - avrageVoltage) / (maxVolatage * 2);
        sub = sub + 0.5f;
        if (sub > 1.0f)
            sub = 1.0f;
        else if (sub < 0.0f)
            sub = 0.0f;
        return sub;
    }

    float volt2RatiioDC(byte data, float maxVoltage)
    {
        // Uses the same scale, but measured from 0 V instead of from an average.
        float sub = VirtualDevice.Data2Volt(data) / (maxVoltage * 2);
        sub = sub + 0.5f;
        if (sub > 1.0f)
            sub = 1.0f;
        else if (sub < 0.0f)
            sub = 0.0f;
        return sub;
    }

    

    //전압 목록의 RMS, 최대값, 최소값을 구한다. 결과는 ref로 돌려준다.
    public void getStatus(float[] volt,ref float rms,ref float max, ref float min)
    {
        double sum = 0;
        max = -999999;
        min = 999999;
        for (int i = 0; i < volt.Length; i++)
        {
            float d = volt[i];
            sum += d * d;
            if (d > max)
                max = d;
            // Exact zeros are skipped for the minimum, so a list of only zeros leaves min at
            // 999999.
            if (d != 0 && d < min)
                min = d;
        }
        // This is the root of the mean square: [1, -1, 1, -1] gives 1. Because Update passes
        // mean-removed volts, it is the RMS of the varying part.
        rms = Mathf.Sqrt((float)(sum / volt.Length));
    }

    //원본 데이터를 두 채널로 나누고, 평균을 뺀 전압으로 변환한다.
    void getDivdeDataAndConvertToVolt(byte[] originData, ref float[] volt1, ref float[] volt2)
    {
        byte[] data1 = new byte[originData.Length / 2];
        byte[] data2 = new byte[originData.Length / 2];
        volt1 = new float[data1.Length];
        volt2 = new float[data2.Length];

        double sum1 = 0;
        double sum2 = 0;
        for (int i = 0; i < data1.Length; i++)
        {
            // Bytes alternate between channels, with even indices for channel 1 and odd ones for
            // channel 2. An odd final byte is dropped by the halved length.
            byte b1 = originData[i * 2];
            byte b2 = originData[i * 2 + 1];
            // A zero byte is replaced by the byte for 0 V, which Volt2Data computes as 128.
            if (b1 == 0) b1 = (byte)(VirtualDevice.Volt2Data(0));
            if(b2==0) b2 = (byte)(VirtualDevice.Volt2Data(0));
            data1[i] = b1;
            data2[i] = b2;
            volt1[i] = VirtualDevice.Data2Volt(data1[i]);
            volt2[i] = VirtualDevice.Data2Volt(data2[i]);
            sum1 += data1[i];
            sum2 += data2[i];
        }
        // The mean byte is truncated before conversion. For example, an average of 130.6 becomes
        // 130, which is 2 * 0.0768 = 0.1536 V.
        float avr1 = VirtualDevice.Data2Volt((int)(sum1 / data1.Length));
        float avr2 = VirtualDevice.Data2Volt((int)(sum2 / data2.Length));
        for (int i =0;i<data1.Length;i++)
        {
            volt1[i] = volt1[i] - avr1;
            volt2[i] = volt2[i] - avr2;
        }
    }

    //스케일을 적용한 RMS 전압이다.
    public float getScaledRmsVolt_ch1()
    {
        return rmsVolt_ch1 * scaleValue1;

    }
    public float getScaledRmsVolt_ch2()
    {
        return rmsVolt_ch2 * scaleValue2;
    }

    public float getScaledSmootedRmsVolt_ch1()
    {
        return rmsQueue_ch1.getAvr() * scaleValue1;
    }

    public float getScaledSmootedRmsVolt_ch2()
    {
        return rmsQueue_ch2.getAvr() * scaleValue2;
    }


    void Update()
    {
        //메모리를 정리합니다.
        System.GC.Collect();
        // Only the newest buffer is used. If none is ready, the frame is skipped and every
        // measurement keeps its previous value.
        byte[] originData = VirtualDevice.Instance.getRecentData();
        if (originData == null)
            return;

        float[] volt1 = null;
        float[] volt2 = null;

        getDivdeDataAndConvertToVolt(originData, ref volt1, ref volt2);

        getStatus(volt1, ref rmsVolt_ch1, ref max_ch1, ref min_ch1);
        getStatus(volt2, ref rmsVolt_ch2, ref max_ch2, ref min_ch2);


        // Each processed buffer adds one RMS value, so the smoothed readings average the last ten
        // buffers.
        rmsQueue_ch1.enqueue(rmsVolt_ch1);
        rmsQueue_ch2.enqueue(rmsVolt_ch2);

        Debug.Log("dsds");
        // For example, truth 10000 with RMS values 0.5 and 0.00005 gives a ratio of 10000 and an
        // error of 0. A channel-2 RMS of zero makes the result infinite or NaN.
        errorRatio = Mathf.Abs(truth_valueRatio - rmsVolt_ch1 / rmsVolt_ch2) / truth_valueRatio;

        //그래프를 그리는 중이면 최신 데이터로 두 채널의 그래프 데이터를 만든다. 길이는 표시 시간만큼, 점은 500개이다.
        if (graphMake)
        {
            byte[] data1 = null;
            byte[] data2 = null;
            // The graph works on each channel's raw bytes, not the mean-removed volts. Its midline
            // is the channel's average byte plus the calibration offset.
            myFunctions.getDivdeDataAs2(originData, ref data1, ref data2);
            int length = VirtualDevice.Instance.getRequiredBufferLength(presentedPreiodMS) / VirtualDevice.Instance.getEnabledChanelCount();
            float graphMax = 0, graphMin = 0;
            // Both calls write into the same graphMax and graphMin, which are not kept after this
            // block.
            graphdata_ch1 = getGraphData(data1, 0, length, 500, ref graphMax, ref graphMin, presentmaxVolt_ch1, (float)data1.Average(b => b), calebration1);
            graphdata_ch2 = getGraphData(data2, 0, length, 500, ref graphMax, ref graphMin, presentmaxVolt_ch2, (float)data2.Average(b => b), calebration2);
        }
    }
}
