using UnityEngine;

//버튼을 클릭했을 때 패널을 열거나 닫도록 합니다.
public class btn_openCLose : MonoBehaviour
{
    /// <summary>
    /// Must be assigned in the inspector; open and close only toggle its active state.
    /// </summary>
    public GameObject panel;

    public void open()
    {
        panel.SetActive(true);
    }

    public void close()
    {
        panel.SetActive(false);
    }

}
