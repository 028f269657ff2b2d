using UnityEngine;

//저장할 폴더를 고르는 창입니다.
public class FileDialog : Singleton<FileDialog>
{
    public delegate void callbackString(string path);
    public UIInput input_folderPath;

    private callbackString callback;

    //콜백을 등록하고 창을 엽니다.
    public void openDialogFolder(callbackString onSelected)
    {
        callback = onSelected;
        gameObject.SetActive(true);
    }

    //선택 버튼: 입력한 폴더를 콜백으로 넘기고 창을 닫습니다.
    public void select()
    {
        gameObject.SetActive(false);
        if (callback != null) callback(input_folderPath.value);
    }
}
