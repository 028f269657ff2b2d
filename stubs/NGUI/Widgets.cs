// Stand-ins for the NGUI widgets that the scripts use: each holds its value; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget { }

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPopupList : MonoBehaviour
{
    public string value = string.Empty;
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UISlider : MonoBehaviour
{
    /// <summary>
    /// Setting it fires no onChange here, unlike NGUI.
    /// </summary>
    public float value;
}

public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
}
