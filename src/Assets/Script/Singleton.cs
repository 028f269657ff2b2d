using UnityEngine;

//씬에 있는 T를 찾아서 하나만 쓰도록 합니다. 숨겨진 패널도 찾고, 없으면 새로 만듭니다.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                Object[] found = Resources.FindObjectsOfTypeAll(typeof(T));
                if (found.Length > 0) instance = (T)found[0];
                else instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
