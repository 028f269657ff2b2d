using UnityEngine;

//카메라 화면의 일정 영역을 텍스처로 캡처합니다.
public class cameraCapture : Singleton<cameraCapture>
{
    public delegate void callbackTexture2d(Texture2D texture);

    private callbackTexture2d callback;
    private Rect area;
    private bool grab;

    //스샷을 찍을 위치를 시스템화 시킵니다. 이 함수를 이용해서 그래프, 방식, 버튼 등의 UI를 나누어 캡처의 작업을 설정 할 수 있습니다.(이 함수를 중점적으로 사용하시면 됩니다.)
    public void screenShot(Rect area, callbackTexture2d onCaptured)
    {
        // Only arms a request: the capture happens in this camera's next OnPostRender, and a
        // second call before then replaces the first.
        this.callback = onCaptured;
        this.area = area;
        grab = true;
    }
    //나머지 부분들은 모두 기본기능입니다.
    public void OnPostRender()
    {
        if (!grab) return;
        RenderTexture saveActiveTexture = RenderTexture.active;

        var camera = GetComponent<Camera>();
        RenderTexture.active = camera.targetTexture;
        camera.Render();

        var image = new Texture2D((int)area.width, (int)area.height, TextureFormat.RGB24, false, true);
        // area is in pixels of the active render target, which is restored afterwards.
        image.ReadPixels(area, 0, 0);
        image.Apply();

        callback(image);

        grab = false;
        RenderTexture.active = saveActiveTexture;
    }
}
