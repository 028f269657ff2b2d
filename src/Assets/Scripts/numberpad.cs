/*
 * A singleton on-screen number pad whose str holds the digits being typed. The focused myinput
 * copies str every frame. Digit buttons append one character and backspace removes the last one.
 * open seeds str with the field's text and shows the pad; close unfocuses all inputs, then empties
 * str and hides the pad.
 */
using System.Collections.Generic;
using UnityEngine;

public class numberpad : Singleton<numberpad>
{
    List<myinput> inputlist = new List<myinput>();
    public string str = string.Empty;

    public void assginInput(myinput input)
    {
        inputlist.Add(input);


    }
    public void OnSelectedInput()
    {
        foreach (myinput input in inputlist)
        {
            input.focused = false;
        }

    }

    public void open(string initstr)
    {
        str = initstr;
        gameObject.SetActive(true);
    }
    public void close()
    {           
        //입력 중이던 칸이 빈 값으로 덮이지 않도록 포커스를 푼다.
        OnSelectedInput();
        str = string.Empty;
        gameObject.SetActive(false);

    }
    public void num0()
    {
        str = str + "0";
    }
    public void num1()
    {
        str = str + "1";
    }
    public void num2()
    {
        str = str + "2";
    }
    public void num3()
    {
        str = str + "3";
    }
    public void num4()
    {
        str = str + "4";
    }
    public void num5()
    {
        str = str + "5";
    }
    public void num6()
    {
        str = str + "6";
    }
    public void num7()
    {
        str = str + "7";
    }
    public void num8()
    {
        str = str + "8";
    }
    public void num9()
    {
        str = str + "9";
    }
    public void backspace()
    {
        // This guard stops Substring from getting a length of -1 on an empty string.
        if (str.Length == 0) return;
        str = str.Substring(0, str.Length-1);
    }
}
