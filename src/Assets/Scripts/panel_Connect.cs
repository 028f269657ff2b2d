using UnityEngine;

/// <summary>
/// Has no state or behaviour of its own; Start is empty.
/// </summary>
public class panel_Connect : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {


        

    }

    
}
