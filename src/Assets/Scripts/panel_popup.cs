/*
 * Singleton message popup. open shows it and can store a callback; close hides it, runs the
 * callback and clears it, so the callback fires at most once.
 */
using UnityEngine;

public class panel_popup : Singleton<panel_popup> {

    public UILabel label_msg;
    public void setText(string msg)
    {
        label_msg.text = msg;
    }

    public delegate void onclosed();
 

    public void open()
    {
        gameObject.SetActive(true);
    }
    public void open(onclosed closeListener)
    {
        gameObject.SetActive(true);
        callback = closeListener;
    }
    public void close()
    {
        gameObject.SetActive(false);
        if (callback != null) callback.Invoke();
        callback = null;

    }

    onclosed callback;
}
