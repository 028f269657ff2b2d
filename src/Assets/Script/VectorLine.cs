/*
 * Draws one or two graph lines over a UI sprite's area with immediate-mode GL after the attached
 * camera renders. SetValues maps values in the 0..1 range into the sprite's screen rectangle and
 * stores them as viewport coordinates. OnPostRender then turns each pair of neighbouring points
 * into a line or a quad. Awake must run before SetValues, because the camera reference comes from
 * it.
 */
using UnityEngine;
//카메라를 상속할 컴포넌트 이름은 여기에 넣도록 정했다.
[RequireComponent(typeof(Camera))]
//UI의 camera는 항상 스크립트 실행시 존재해야 한다고 키도록 요청하는 명령어

//UI 상태를 그리기 위한 스크립트이다. 따라서 UI 스크립트라는 이해를 가지면 될 것 같다.
public class VectorLine : Singleton<VectorLine>
{
    /// <summary>
    /// Ratio 0 maps to this sprite's position. Ratio 1 maps to that position offset by the sprite's
    /// height, and the last sample lies its width to the right.
    /// </summary>
    public UISprite sprite_GraphArea;

    //openGL에서 사용할 재료이다.
    private Material lineMaterial;
    //그래프 선을 찍기 위한 포인트 리스트이다. vector2는 x,y 좌표를 담는 컨테이너이다.
    private Vector2[] linePoints1;
    private Vector2[] linePoints2;
    //class 멤버변수이다.
    private Camera cam;

    //색과 폭을 조절하는 변수들이다.
    public Color lineColor1 = Color.red;
    public Color lineColor2 = Color.red;
    /// <summary>
    /// A value of 1 draws thin GL lines. Any other value draws quads about this many pixels thick,
    /// measured against the screen width.
    /// </summary>
    public int lineWidth = 3;

    public bool drawLines = true;

    //그래프를 비운다.
    public void graphClear()
    {
        // Arrays of one element leave a single point per line. OnPostRender draws nothing with
        // fewer than two points, so the graph vanishes until new values arrive.
        SetValues(new float[1], new float[1], 1);
    }

    //초기화 함수이다.
    void Awake()
    {
        // The inline shader takes per-vertex colours, blends by alpha, and has depth writes and
        // culling off.
        lineMaterial = new Material("Shader \"Lines/Colored Blended\" {SubShader { Pass {   BindChannels { Bind \"Color\",color }   Blend SrcAlpha OneMinusSrcAlpha   ZWrite Off Cull Off Fog { Mode Off }} } }");
        lineMaterial.hideFlags = HideFlags.HideAndDontSave;
        lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        cam = GetComponent<Camera>();
    }

    //밑에 있는 함수들은 선을 그릴 포인트를 리스트에 담는 함수이다.
    //두개의 선을 그리기 위한 함수및 한개의 선을 그리기 위한 함수로 오버로드 되어 있다.
    public void SetValues(float[] ratioList)
    {
        // A null list keeps the previous points. linePoints2 is not touched here, so points from
        // an earlier two-line call are still drawn if their length matches.
        if (ratioList == null) return;
        linePoints1 = new Vector2[ratioList.Length];

        Vector3 graphMinimum = cam.WorldToScreenPoint(sprite_GraphArea.transform.position);
        Vector3 graphMaximum = cam.WorldToScreenPoint(transform.TransformPoint(sprite_GraphArea.transform.localPosition + new Vector3(sprite_GraphArea.width, sprite_GraphArea.height)));
        float width = graphMaximum.x - graphMinimum.x;
        float height = graphMaximum.y - graphMinimum.y;

        // This is the pixel step between samples. For example, a width of 400 with 5 values gives
        // 100.
        float _devide = width / (ratioList.Length - 1);
        for (int i = 0; i < ratioList.Length; i++)
        {
            // Dividing by the screen size gives viewport coordinates. With graphMinimum.x 100,
            // step 100 and Screen.width 1000, i = 2 gives 0.3. With graphMinimum.y 50, height 200,
            // ratio 0.5 and Screen.height 600, y is 0.25.
            float _x = (graphMinimum.x + _devide * i) / Screen.width;
            float _y = (graphMinimum.y + height * ratioList[i]) / Screen.height;
            linePoints1[i] = new Vector2(_x, _y);
        }
    }

    /// <summary>
    /// Both lists are read at every index below datalength, so each needs at least that many
    /// values. The two lines share the same x positions.
    /// </summary>
    public void SetValues(float[] ratioList1, float[] ratioList2, int datalength)
    {
        if (ratioList1 == null || ratioList2 == null) return;
        linePoints1 = new Vector2[datalength];
        linePoints2 = new Vector2[datalength];


        Vector3 graphMinimum = cam.WorldToScreenPoint(sprite_GraphArea.transform.position);
        Vector3 graphMaximum = cam.WorldToScreenPoint(transform.TransformPoint(sprite_GraphArea.transform.localPosition + new Vector3(sprite_GraphArea.width, sprite_GraphArea.height)));
        float width = graphMaximum.x - graphMinimum.x;
        float height = graphMaximum.y - graphMinimum.y;

        float _devide = width / (datalength - 1);
        for (int i = 0; i < datalength; i++)
        {
            float _x = (graphMinimum.x + _devide * i) / Screen.width;
            float _y1 = (graphMinimum.y + height * ratioList1[i]) / Screen.height;
            float _y2 = (graphMinimum.y + height * ratioList2[i]) / Screen.height;
            linePoints1[i] = new Vector2(_x, _y1);
            linePoints2[i] = new Vector2(_x, _y2);
        }
    }
    //이 주석아래 부터는 그래프를 그리는 함수들이다. 
    void OnPostRender()
    {
        if (!drawLines || linePoints1 == null || linePoints1.Length < 2) return;

        //linePoints1은 1번째 선, linePoints2는 2번째 선 좌표 리스트이다.
        //lineWidth가 1이면 라인 객체를 선택하고 아니면 쿼드 객체를 그릴 타입으로 선택한다.

        float z = cam.nearClipPlane + 0.00001f;
        int count = linePoints1.Length - 1;
        // This is half the thickness in viewport units, added on each side. For example, lineWidth
        // 3 on a 1000-pixel-wide screen gives 0.0015.
        float widthRatio1 = 1.0f / Screen.width * lineWidth * 0.5f;
        lineMaterial.SetPass(0);
        if (lineWidth == 1)
        {
            GL.Begin(GL.LINES);
            for (int i = 0; i < count; ++i)
            {
                // The colour is set again on each pass because the second line changes the current
                // GL colour.
                GL.Color(lineColor1);
                GL.Vertex(cam.ViewportToWorldPoint(new Vector3(linePoints1[i].x, linePoints1[i].y, z)));
                GL.Vertex(cam.ViewportToWorldPoint(new Vector3(linePoints1[i + 1].x, linePoints1[i + 1].y, z)));
                if (linePoints2 != null && linePoints2.Length == linePoints1.Length)
                {
                    GL.Color(lineColor2);
                    GL.Vertex(cam.ViewportToWorldPoint(new Vector3(linePoints2[i].x, linePoints2[i].y, z)));
                    GL.Vertex(cam.ViewportToWorldPoint(new Vector3(linePoints2[i + 1].x, linePoints2[i + 1].y, z)));
                }
            }
        }
        else
        {
            GL.Begin(GL.QUADS);
            for (int i = 0; i < count; ++i)
            {
                GL.Color(lineColor1);
                // The swapped subtraction yields (y2 - y1, x1 - x2, 0), which is perpendicular to
                // the segment. A horizontal segment from (0.1, 0.2) to (0.3, 0.2) gives (0, -0.2,
                // 0), which normalizes to straight down.
                Vector3 lineVector = (
                                         new Vector3(linePoints1[i + 1].y, linePoints1[i].x, z) -
                                         new Vector3(linePoints1[i].y, linePoints1[i + 1].x, z)).normalized *
                                     widthRatio1;
                Vector3 vector1 = new Vector3(linePoints1[i].x, linePoints1[i].y, z);
                Vector3 vector2 = new Vector3(linePoints1[i + 1].x, linePoints1[i + 1].y, z);
                GL.Vertex(cam.ViewportToWorldPoint(vector1 - lineVector));
                GL.Vertex(cam.ViewportToWorldPoint(vector1 + lineVector));
                GL.Vertex(cam.ViewportToWorldPoint(vector2 + lineVector));
                GL.Vertex(cam.ViewportToWorldPoint(vector2 - lineVector));
                if (linePoints2 != null && linePoints2.Length == linePoints1.Length)
                {
                    GL.Color(lineColor2);
                    lineVector = (
                        new Vector3(linePoints2[i + 1].y, linePoints2[i].x, z) -
                        new Vector3(linePoints2[i].y, linePoints2[i + 1].x, z)).normalized * widthRatio1;
                    vector1 = new Vector3(linePoints2[i].x, linePoints2[i].y, z);
                    vector2 = new Vector3(linePoints2[i + 1].x, linePoints2[i + 1].y, z);
                    GL.Vertex(cam.ViewportToWorldPoint(vector1 - lineVector));
                    GL.Vertex(cam.ViewportToWorldPoint(vector1 + lineVector));
                    GL.Vertex(cam.ViewportToWorldPoint(vector2 + lineVector));
                    GL.Vertex(cam.ViewportToWorldPoint(vector2 - lineVector));
                }
            }
        }
        GL.End();
    }

    void OnApplicationQuit()
    {
        // The material was created in code with HideAndDontSave, so it has to be destroyed
        // explicitly here.
        DestroyImmediate(lineMaterial);
    }
}
