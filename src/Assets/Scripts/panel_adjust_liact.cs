using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; Start and Update do nothing.
/// </summary>
public class panel_adjust_liact : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
