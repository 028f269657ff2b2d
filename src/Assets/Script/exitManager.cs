using UnityEngine;

//사용자의 프로그램 종료에 대한 요청을 다루는 스크립트입니다.
public class exitManager : MonoBehaviour {
    public void quit()
    {
        // Application.Quit has no effect in the editor; it only closes a built player.
        Application.Quit();
    }
}
