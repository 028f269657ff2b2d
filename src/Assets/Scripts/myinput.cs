/*
 * Links a label to the shared numberpad: it registers on Start. Once selected, it unfocuses every
 * registered input, opens the pad with its own text, and copies the pad's string into its label
 * each frame.
 */
using UnityEngine;

public class myinput : MonoBehaviour
{

    public UILabel label_present;
    public bool focused;
    // Use this for initialization
    void Start()
    {
        Singleton<numberpad>.Instance.assginInput(this);

    }

    public void selected()
    {
        Singleton<numberpad>.Instance.OnSelectedInput();
        focused = true;
        Singleton<numberpad>.Instance.open(label_present.text);
    }
    // Update is called once per frame
    void Update()
    {
        if (focused)
        {
            label_present.text = Singleton<numberpad>.Instance.str;
        }
    }
}
