/*
 * Static helpers for sampled byte waveforms and textures: PNG export, range tests, array slicing
 * and channel splitting, downscaling by block averaging with statistics, and searches for the
 * start and end index of one signal period. Each downscale overload shrinks data to graphLength
 * values by averaging equal blocks of upscaleSize = length / graphLength samples. Samples after
 * the last whole block are not averaged. The period searches measure the signal against its
 * average level and return their results through ref parameters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public static class  myFunctions
{
    public static void saveTexture_As_PngFile(Texture2D t, string path)
    {
        File.WriteAllBytes(path, t.EncodeToPNG());
        
    }
    /// <summary>
    /// The test includes both ends and does not depend on the order of the bounds. For example,
    /// IsBetween(5, 10, 0) is true because the minimum is 0 and the maximum is 10.
    /// </summary>
    public static bool IsBetween(float testValue, float bound1, float bound2)
    {
        return (testValue >= Math.Min(bound1, bound2) && testValue <= Math.Max(bound1, bound2));
    }

    /// <summary>
    /// Array.Copy throws if startpos + length runs past the end of source.
    /// </summary>
    public static byte[] subArray(byte[] source,int startpos, int length)
    {
        byte[] target = new byte[length];
        System.Array.Copy(source, startpos, target, 0, length);
        return target;
    }

    /// <summary>
    /// Scans backward for a rising crossing of triggerValue, where the left neighbour is below the
    /// trigger and the right neighbour is above it. It then scans forward from two past that index
    /// for the next such crossing. For example, with trigger 100, the run 90, 100, 110 matches at
    /// the 100. Both comparisons are strict. A ref value that finds no match keeps what the caller
    /// passed.
    /// </summary>
    public static void findStartPosEndPos_ofFrequency(byte[] originData, ref int startPos, ref int endPos, double max, double min, double avr,double triggerValue)
    {
        
        byte[] data = originData;
        byte value1;
        // The scan begins just before the midpoint, leaving the second half for the end search. It
        // stops at i = 2, so data[i - 1] stays in range.
        for (int i = (int)(data.Length * 0.5) - 2; i > 1; i--)
        {
            value1 = data[i - 1];
            byte value3 = data[i + 1];
            if (triggerValue > value1 && triggerValue < value3)
            {
                
                startPos = i;
                break;
            }
        }
        // Starting two past startPos skips the crossing just found. If the first search found
        // nothing, this scan starts from the caller's startPos + 2.
        for (int i=startPos+2;i<data.Length-1;i++)
        {
            value1 = data[i - 1];
            byte value3 = data[i + 1];
            if (triggerValue>value1 && triggerValue<value3)
            {
                
                endPos = i;
                break;
            }
        }

    }
    /// <summary>
    /// Finds a rising crossing of the average: a sample within 2 counts of avr, where the 100
    /// samples ending at it sum below the average and the 100 starting at it sum above it. The two
    /// sums must also nearly cancel (absolute total under 150). Both results are first reset to 0,
    /// so 0 means not found.
    /// </summary>
    public static void findStartPosEndPos_ofFrequency( byte[] originData, ref int startPos, ref int endPos,double max,double min,double avr)
    {
        
        System.GC.Collect();
        byte[] data = originData;
        // The cast truncates, so 127.8 becomes 127. Every deviation below is measured from this
        // whole number.
        byte avr_integer = (byte)avr;
        int checkLength = 100;
        startPos = 0;
        endPos = 0;
        // These bounds keep both windows inside the array: the left window reaches i - 99 and the
        // right window reaches i + 99.
        for (int i=checkLength;i<data.Length-checkLength;i++)
        {
            int subtracted_1 = data[i] - avr_integer;

            if (Mathf.Abs(subtracted_1) < 3)
            {
                int subtracted_2 = 0;
                int subtracted_3 = 0;

                for (int n = i; n > i - checkLength; n--)
                {
                    subtracted_2 = subtracted_2 + (data[n] - avr_integer);
                }
                for (int n = i; n < i + checkLength; n++)
                {
                    subtracted_3 = subtracted_3 + (data[n] - avr_integer);
                }

                // A net negative left window and a net positive right window let only crossings
                // from below to above the average pass.
                if (Math.Abs(subtracted_3 + subtracted_2) < 150 && subtracted_3 > 0 && subtracted_2 < 0)
                {
                    startPos = i;
                    break;
                    
                }
                    
                     
            }

        }

        // Starting one window past startPos moves the search on to the next qualifying crossing.
        // If the start search failed, startPos is 0 and this scan begins at 100.
        for (int i=startPos+checkLength;i<data.Length-checkLength;i++)
        {
            int subtracted_1 = data[i] - avr_integer;

            if (Mathf.Abs(subtracted_1) < 3)
            {
                int subtracted_2 = 0;
                int subtracted_3 = 0;

                for (int n = i; n > i - checkLength; n--)
                {
                    subtracted_2 = subtracted_2 + (data[n] - avr_integer);
                }
                for (int n = i; n < i + checkLength; n++)
                {
                    subtracted_3 = subtracted_3 + (data[n] - avr_integer);
                }

                if (Math.Abs(subtracted_3 + subtracted_2) < 150 && subtracted_3 > 0 && subtracted_2 < 0)
                {
                    endPos = i;
                    break;

                }
            }
    
        }
        
       

    }
    /// <summary>
    /// Zero counts as not positive, so a sample equal to the average gets the same sign as one
    /// below it.
    /// </summary>
    public static bool getSign(int data)
    {
        if (data > 0) return true;
        else return false;
    }
    /// <summary>
    /// Collects every index where the signal changes side of the average and where two conditions
    /// hold: the 1001 samples up to the change sum negative, and the 999 after it sum positive,
    /// with a total below 100. It then averages the spacing between consecutive candidates and
    /// takes the pair whose spacing is closest to that mean as startPos and endPos. With fewer than
    /// two candidates the ref values keep what was passed.
    /// </summary>
    public static void findStartPosEndPos_ofFrequency2(byte[] originData, ref int startPos, ref int endPos, double max, double min, double avr)
    {

        System.GC.Collect();
        byte[] data = originData;
        byte avr_integer = (byte)avr;
        List<int> dataPoint = new List<int>();
        // Keeping 1000 samples clear of each end holds both sum windows inside the array.
        for (int i = 1000; i < data.Length - 1000; i++)
        {
            bool sign = getSign(data[i] - avr_integer);
            bool sign2 = getSign(data[i + 1] - avr_integer);

            if (sign != sign2)
            {
                int sum_left = 0;
                int sum_right = 0;
                for (int n = i - 1000; n < i + 1; n++)
                {
                    sum_left = sum_left + (data[n] - avr_integer);
                }
                for (int n = i + 1; n < i + 1000; n++)
                {
                    sum_right = sum_right + (data[n] - avr_integer);
                }
             
                if (sum_right > 0 && sum_left < 0 && (sum_left + sum_right) < 100)
                {
                    // i + 1 is the first sample on the new side of the average.
                    dataPoint.Add(i + 1);
                }
            }


        }
        Debug.Log(dataPoint.Count);

     
        
        
        // Example: candidates at 100, 300, 520 and 700 give spacings of 200, 220 and 180, for a
        // mean of 200. The pair 100 and 300 is chosen because its error is 0.
        float avr_Freq_between = 0;
        for (int i = 0; i < dataPoint.Count-1; i++)
        {
            int space = dataPoint[i + 1] - dataPoint[i];
            avr_Freq_between = avr_Freq_between + space;
        }
        avr_Freq_between = avr_Freq_between / (dataPoint.Count - 1);
        int targetIndex = 0;
        // This starting value is far above any spacing error, so the first pair always becomes the
        // initial choice.
        float minError = 1000000 * 1000;
        for (int i=0;i<dataPoint.Count-1;i++)
        {
            int spacing = dataPoint[i + 1] - dataPoint[i];
            float err = Mathf.Abs(spacing - avr_Freq_between);
            if (err < minError)
            {
                targetIndex = i;
                minError = err;
            }
         
        }
        if (dataPoint.Count < 2)
        {
            return;
        }
        startPos = dataPoint[targetIndex];
        endPos = dataPoint[targetIndex + 1];

        int sum_left2 = 0;
      
        // The window is half the chosen period. If the first half of the period sums below the
        // average, both ends move forward by that half period.
        int timewindow = (int)((endPos - startPos) * 0.5f);
        for (int i=startPos;i<startPos+timewindow;i++)
        {
            sum_left2 = sum_left2 + (data[i] - avr_integer);
        }
        if (sum_left2 < 0)
        {
            startPos = startPos + timewindow;
            endPos = endPos + timewindow;
        }

    }

    /// <summary>
    /// Averages each block of upscaleSize bytes into one output byte, truncating the fraction. In
    /// the same pass it tracks the max, min and mean of the block averages and the RMS of their
    /// voltages. It returns null when graphLength exceeds the data length, and graphLength 0 throws
    /// on the integer division. Example: 1000 bytes at graphLength 100 give blocks of 10; a block
    /// averaging 127.6 stores 127 but adds 127.6 to the mean.
    /// </summary>
    public static byte[] getDownScaledData(byte[] originData, int graphLength,ref double max,ref double min,ref double avrr,ref double rmsVolt)
    {
        if (graphLength > originData.Length) return null;//don't downscale
        int upscaleSize = originData.Length / graphLength;
        byte[] downScaledData = new byte[graphLength];
        // These sentinels lie outside the 0 to 255 byte range, so the first block average replaces
        // both.
        max = -9999;
        min = 9999;
        double avr = 0;
        double volt = 0;

        for (int i = 0; i < graphLength; i++)
        {
            int avrData = 0;
            for (int n = 0; n < upscaleSize; n++)
            {
                avrData = avrData + originData[i * upscaleSize + n];
            }
            float upscaledOnPos = (float)avrData / upscaleSize;
            downScaledData[i] = (byte)(upscaledOnPos);
            
            // Converts the truncated block average to a voltage and adds its square. rmsVolt is
            // the square root of the mean of these squares.
            volt += VirtualDevice.Data2Volt((int)upscaledOnPos) * VirtualDevice.Data2Volt((int)upscaledOnPos);
            avr = avr + upscaledOnPos;
            if (upscaledOnPos > max)
            {
                max = upscaledOnPos;

            }
            if (upscaledOnPos < min)
            {
                min = upscaledOnPos;
            }
        }
        rmsVolt = Math.Sqrt(volt / graphLength);

        avrr = avr / graphLength;
        return downScaledData;

    }
    /// <summary>
    /// Uses the same block averaging for floats, but keeps fractions and computes no statistics. It
    /// returns null when graphLength exceeds the input length.
    /// </summary>
    public static float[] getDownScaledData(float[] originData, int graphLength)
    {
        if (graphLength > originData.Length) return null;//don't downscale
        int upscaleSize = originData.Length / graphLength;
        float[] downScaledData = new float[graphLength];
        
        for (int i = 0; i < graphLength; i++)
        {
            float avrData = 0;
            for (int n = 0; n < upscaleSize; n++)
            {
                avrData = avrData + originData[i * upscaleSize + n];
            }
            

            float upscaledOnPos = avrData / upscaleSize;
            
            downScaledData[i] = upscaledOnPos;
           
        }

        
        return downScaledData;

    }
    /// <summary>
    /// Splits interleaved samples: even indices go to data1 and odd indices to data2. With an odd
    /// length the last byte is dropped, so 5 bytes give two arrays of 2.
    /// </summary>
    public static void getDivdeDataAs2(byte[] originData,ref byte[] data1,ref byte[] data2)
    {
        data1 = new byte[originData.Length / 2];
        data2 = new byte[originData.Length / 2];
        for (int i=0;i<data1.Length;i++)
        {
            data1[i] = originData[i * 2];
            data2[i] = originData[i * 2 + 1];
        }

    }
    /// <summary>
    /// Unlike the other byte overloads, this one returns originData itself when graphLength exceeds
    /// its length, leaving average, minData and maxData unchanged. Min and max are taken over the
    /// nonzero raw bytes, and zero bytes are only counted. Example: {0, 10, 20, 30} at graphLength
    /// 2 gives {5, 25}. Max is 30, min is 10 and one byte is zero, so average = (60 - 30 - 10) / (4
    /// - 2 - 1) = 20.
    /// </summary>
    public static byte[] getDownScaledData(byte[] originData, int graphLength,ref float average,ref int minData, ref int maxData)
    {
        if (graphLength > originData.Length) return originData;//don't downscale
        int upscaleSize = originData.Length / graphLength;
        byte[] downScaledData = new byte[graphLength];
        // Starting min at 255 and max at 0 lets any nonzero byte replace them. If every byte is
        // zero, they keep these values.
        minData = 255;
        maxData = 0;
        int sumOfData = 0;
        int zeroCnt = 0;
        for (int i = 0; i < graphLength; i++)
        {
            int avrData = 0;
            for (int n = 0; n < upscaleSize; n++)
            {
                byte data = originData[i * upscaleSize + n];
                avrData = avrData + data;
                
                if (data == 0)
                {
                    zeroCnt++;
                }
                else
                {
                    if (data > maxData)
                    {
                        maxData = data;
                    }
                    if (data < minData)
                    {
                        minData = data;
                    }
                }
            }
            sumOfData = sumOfData + avrData;
            float upscaledOnPos = (float)avrData / upscaleSize;//average
            downScaledData[i] = (byte)(upscaledOnPos);
            

        }
        // Removes one max sample, one min sample and all zero bytes from both the sum and the
        // count.
        average = (float)(sumOfData-maxData-minData) / (originData.Length-2-zeroCnt);
        return downScaledData;
    }
    /// <summary>
    /// Averages blocks as the other byte overloads do. average is the sum of the bytes in whole
    /// blocks divided by the full input length. For example, {10, 20, 30, 40} at graphLength 2
    /// gives {15, 35} and an average of 25.
    /// </summary>
    public static byte[] getDownScaledData(byte[] originData, int graphLength, ref float average)
    {
        if (graphLength > originData.Length) return null;//don't downscale
        int upscaleSize = originData.Length / graphLength;
        byte[] downScaledData = new byte[graphLength];
        
        int sumOfData = 0;
        for (int i = 0; i < graphLength; i++)
        {
            int avrData = 0;
            for (int n = 0; n < upscaleSize; n++)
            {
                byte data = originData[i * upscaleSize + n];
                avrData = avrData + data;
            }
            sumOfData = sumOfData + avrData;
            float upscaledOnPos = (float)avrData / upscaleSize;//average
            downScaledData[i] = (byte)(upscaledOnPos);


        }
        average = (float)sumOfData / originData.Length;
        return downScaledData;
    }
}
