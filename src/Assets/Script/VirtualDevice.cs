using System;
using mystack;
using UnityEngine;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Wraps the native oscilloscope library and a background thread that keeps reading buffers into
/// stack_data.
/// </summary>
public class VirtualDevice : Singleton<VirtualDevice>
{
    //DLL 파일에서 데이터를 가져오는 명령어들이다.
    [DllImport("unitydll_ocsiloscope")]
    private static extern uint test(uint t);

    [DllImport("unitydll_ocsiloscope")]
    private static extern int Connect();
    [DllImport("unitydll_ocsiloscope")]
    private static extern bool isConnected();

    [DllImport("unitydll_ocsiloscope")]
    private static extern bool setChannel2Enable(bool val);
    [DllImport("unitydll_ocsiloscope")]
    private static extern bool isChannel2Enabled();
    [DllImport("unitydll_ocsiloscope")]
    private static extern double getIndexToTime(int index_OfSample);

    [DllImport("unitydll_ocsiloscope")]
    private static extern int getRequiredBytes(double ms);

    [DllImport("unitydll_ocsiloscope")]
    private static extern bool ReadData(IntPtr data, int length);

    [DllImport("unitydll_ocsiloscope")]
    private static extern int getEnabledChanelNumber();

    //쓰레드에서 읽은 데이터를 담는 스택 컨테이너이다.
    private ConcurrentStack<byte[]> stack_data = new ConcurrentStack<byte[]>();

    private double samplingPeriodMs;
    /// <summary>
    /// Bytes per read until setSamplingPeriod replaces it with the device's required length.
    /// </summary>
    private int dataLength = 10000;
    private bool isPauseReadData;
    //현재 작동여부 검사
    private bool isTreadOn;
    public bool isConnected_()
    {
        return isConnected();
    }
    //들고온 정보가 몇 채널인지 확인하고 반환하는 함수이다.
    public int getEnabledChanelCount()
    {
        return getEnabledChanelNumber();
    }
    
    public double lengthToTime(int length)
    {
       return getIndexToTime(length);
    }

    //주사율에 따른 정보량을 반환하는 함수이다.
    public int getRequiredBufferLength(double ms)
    {
        return getRequiredBytes(ms);
    }

    //장치에 연결하고 2번 채널을 켠 뒤 읽기 쓰레드를 시작한다.
    public void connect()
    {
        Connect();
        setChannel2Enable(true);
        // isTreadOn keeps a second reading thread from starting on reconnect.
        if (!isTreadOn)
            Start_readData();
    }

    //바이트 데이터와 전압을 서로 변환하는 함수들이다.
    public static float Data2Volt(int data) {
        // 128 is 0 V and each step is 0.0768 V: 0 gives -9.8304 V, 255 gives 9.7536 V. Volt2Data
        // inverts this, truncating toward zero, so Volt2Data(0) is 128.
        return (data - 128) * 0.0768f;
    }

    public static int Volt2Data(float volt) { return (int)(volt / 0.0768f + 128); }
    //쓰레드를 등록하는 함수이다.
    void Start_readData()
    {
        // Set before the thread starts, because the loop exits as soon as it reads false.
        isTreadOn = true;
        ThreadStart ts = new ThreadStart(thread_readDataLoop);
        Thread thread = new Thread(ts);
        thread.Start();
    }
    
    //스택 컨테이너에서 최근 정보를 꺼낸다. 최신 정보를 읽을 때 사용된다.
    public byte[] getRecentData()
    {
        // Returns null when the stack is empty, so callers must skip that frame.
        if (stack_data.Count == 0) return null;
        else return stack_data.pop(); 
    }

    //주사율을 설정하는 함수이다.
    public void setSamplingPeriod(double ms)
    {
        samplingPeriodMs = ms;
        dataLength = getRequiredBytes(ms);
    }
    public double getSamplingPeriodMS()
    {
        return samplingPeriodMs;
    }

    public int getCurDataLength()
    {
        return dataLength;
    }

    public void pauseReadData()
    {
        isPauseReadData = true;
    }

    //읽기 쓰레드가 동작하지 않으면 다시 연결한다.
    public void resumeReadData()
    {
        isPauseReadData = false;
        if (!isTreadOn) connect();
    }
    //실제 쓰레드 함수.
    void thread_readDataLoop()
    {
        while (isTreadOn)
        {
            if (!isPauseReadData)
            {
                // dataLength is read per buffer, so a new sampling period applies from the next
                // read.
                byte[] buf = new byte[dataLength];
                _ReadData(buf, buf.Length);
                stack_data.push(buf);
            }
        }
    }

    //실제 dll 함수는 다른 함수이다.
    private Boolean _ReadData(byte[] byteArray,int length)
    {
        if (byteArray == null) byteArray = new byte[1];
        // Pinned so the native code can write into the managed array; freed right after the call.
        GCHandle pByte = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
        bool result= ReadData(pByte.AddrOfPinnedObject(), length);
        pByte.Free();
        return result;
    }
    //종료
     void OnApplicationQuit()
    {
        // The reading loop stops after its current read.
        isTreadOn = false;
    }
}
