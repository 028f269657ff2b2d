/*
 * Polls the device connection every 0.1 seconds in a coroutine started from Start. It shows
 * panel_connection while disconnected and hides it while connected. Registered callbacks are
 * invoked with false or true only when the state changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//연결상태를 체크합니다.
public class connectionChecker : Singleton<connectionChecker>
{
    //이 부분은 연결이 끊겼을 시에 안내될 패널을 연동할 수 있도록 합니다.

    public delegate void callbackBool(bool state);
    public GameObject panel_connection;

    private ArrayList onConnectionStateChangedList = new ArrayList();
    /// <summary>
    /// Both flags start false, so the first poll fires once for whichever state it sees. After
    /// that, each flag blocks repeats until the opposite state clears it.
    /// </summary>
    private bool disconnectedTrigged;
    private bool connectedTrigged;

    //시작.
    void Start()
    {
        StartCoroutine("CheckConnectionState");
    }

    //코루틴을 통해서 0.1초 마다 동작할 수 있도록 반복기능을 추가합니다.
    IEnumerator CheckConnectionState()
    {
        while (true)
        {
            bool isconnected = VirtualDevice.Instance.isConnected_();
            if (!isconnected)
            {
                if (!disconnectedTrigged)
                {
                    panel_connection.SetActive(true);
                    foreach (var _callback in onConnectionStateChangedList)
                        ((callbackBool)_callback).Invoke(false);
                    disconnectedTrigged = true;
                    connectedTrigged = false;
                }
            }
            else
            {
                if (!connectedTrigged)
                {
                    panel_connection.SetActive(false);
                    foreach (var _callback in onConnectionStateChangedList)
                        ((callbackBool)_callback).Invoke(true);
                    disconnectedTrigged = false;
                    connectedTrigged = true;
                }
            }
            //set timer
            yield return new WaitForSeconds(0.1f);
        }
    }

    //연결 상태가 바뀔 때 호출될 콜백을 등록합니다.
    public void addOnConnectionStateChanged(callbackBool callback)
    {
        // Callbacks run in the order they were registered. One added after the first poll hears
        // only the next change.
        onConnectionStateChangedList.Add(callback);
    }

}
