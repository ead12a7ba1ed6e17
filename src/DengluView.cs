using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The login view: user name and password, log in (1001) or register (1000).
/// </summary>
public class DengluView : MonoBehaviour
{
    private const string KEY_USERNAME = "KEY_USERNAME";

    public InputField username;
    public InputField password;

    void Start()
    {
        username.text = PlayerPrefs.GetString(KEY_USERNAME);
    }

    public void onLogin()
    {
        _send(Const_ICommand.UserLogin);
    }

    public void onRegister()
    {
        _send(Const_ICommand.UserRegister);
    }

    /// <summary>
    /// Like CreateRoleView.onEnter: the send runs after connecting when offline.
    /// </summary>
    void _send(int iCommand)
    {
        Data_UserLogin data = new Data_UserLogin { uname = username.text.Trim(), pwd = password.text };
        System.Action callback = () => Globals.It.SendMsg(data, iCommand);
        Globals.It.ShowWaiting();
        if (!Globals.It.Connected)
        {
            Globals.It.Connect(callback);
        }
        else
        {
            callback();
        }
    }

    public void save()
    {
        PlayerPrefs.SetString(KEY_USERNAME, username.text.Trim());
    }
}
