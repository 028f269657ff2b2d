/*
 * Calls two measuring helpers directly, without running frames: the RMS, maximum and minimum of a
 * sampled sine, and finding one period in raw signal bytes.
 */
using System;
using UnityEngine;
using Xunit;

public class MeasureTests
{
    [Fact]
    public void getStatusGivesRmsMaxAndMinOfASine()
    {
        Player.unload();
        middlewear middle = new GameObject("middlewear").AddComponent<middlewear>();
        float[] volt = new float[1000];
        for (int i = 0; i < volt.Length; i++) volt[i] = 2 * (float)Math.Sin(2 * Math.PI * i / 100);
        float rms = 0, max = 0, min = 0;

        middle.getStatus(volt, ref rms, ref max, ref min);

        Assert.Equal(2 / Math.Sqrt(2), rms, 3);
        Assert.Equal(2, max, 3);
        Assert.Equal(-2, min, 3);
    }

    [Fact]
    public void findStartPosEndPos_ofFrequency2FindsOnePeriodOfASine()
    {
        byte[] data = new byte[5000];
        // A 120-sample period at 2 V: the bytes swing 128 ± 26, so 154 and 102 are its top and
        // bottom and 128 its middle.
        for (int i = 0; i < data.Length; i++) data[i] = (byte)Math.Round(128 + 2 * Math.Sin(2 * Math.PI * i / 120) / 0.0768);
        int startPos = 0, endPos = 0;

        myFunctions.findStartPosEndPos_ofFrequency2(data, ref startPos, ref endPos, 154, 102, 128);

        Assert.Equal(120, endPos - startPos);
    }
}
