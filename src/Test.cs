/*
 * Start fetches the current Android activity from UnityPlayer; Toast calls its MakeToast method
 * and Check shows a message when IsSuccess returns true.
 */
using UnityEngine;
public class Test : MonoBehaviour {

    private AndroidJavaClass _jc;
    private AndroidJavaObject _jo;

    // Use this for initialization
    void Start () {
        _jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _jo = _jc.GetStatic<AndroidJavaObject>("currentActivity");

    }

    public void Toast()
    {
        _jo.Call("MakeToast", "Unity 调用Toast");
    }

    public void Check()
    {
        if(_jo.Call<bool>("IsSuccess"))
        {
            MessageManager.Instance.ShowMessageImmediate("接入成功", MessageColor.Red);
        }
    }
}
