/*
 * Shows a captured texture on its UITexture and writes that texture as a PNG to a fixed absolute
 * file path.
 */
using UnityEngine;
using System.IO;

public class test : MonoBehaviour
{

    public UITexture texture;
 


    void Start()
    {

    }

    void oncaptured(Texture2D capture)
    {
          texture.mainTexture = capture;
          save(capture);
    }
    public float t = 0.2f;
    public float h = 0.65f;
    
    void save(Texture2D t)
    {
        string sTargetPath1 = @"C:\Users\devuser\Desktop\ttttttt.png";

        File.WriteAllBytes(sTargetPath1, t.EncodeToPNG());
        
    }
    // Update is called once per frame
    void Update()
    {

    }
}
