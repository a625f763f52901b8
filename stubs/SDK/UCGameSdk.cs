// Stand-in for the UC game SDK (UCGameSdk, UCConfig, UCStatusCode): its login page signs in the account typed in it, its float button logs out, a payment is never made.
using System;
using Common.ToolSDK;
using UnityEngine;

public static class UCStatusCode
{
    public const int SUCCESS = 0;

    /// <summary>
    /// The player closed the login page.
    /// </summary>
    public const int LOGIN_EXIT = -10;
}

/// <summary>
/// What the game gives the SDK before initSDK.
/// </summary>
public static class UCConfig
{
    public static int logLevel;
    public static int orientation;
    public static int loginUISwitch;
    public static bool debugMode;
    public static int cpid;
    public static int gameid;
    public static int serverid;
    public static string servername;
    public static bool enablePayHistory;
    public static bool enableLogout;
    public static bool logined;
}

/// <summary>
/// The SDK's answers go to the provider as its native callbacks. The session id of a login is the account
/// signed in, which the login agent stand-in takes as the user.
/// </summary>
public static class UCGameSdk
{
    /// <summary>
    /// The answer to every payment: not paid (the provider reads the code as SDKRechargeRet.OthersError).
    /// </summary>
    private const int PayNotMade = 4;

    private static string _sid;
    private static GameObject _loginPage;
    private static GameObject _floatButton;

    public static void setLogLevel(int level)
    {
    }

    public static void setOrientation(int orientation)
    {
    }

    public static void setLoginUISwitch(int loginUISwitch)
    {
    }

    public static void initSDK(bool debugMode, int logLevel, int cpid, int gameid, int serverid, string servername, bool enablePayHistory, bool enableLogout)
    {
        NativeCallback.Send("OnSDKInitEnd", "init success");
    }

    /// <summary>
    /// Shows the login page (UCLogin: Account, Login, Cancel); Login with an account signs it in.
    /// </summary>
    public static void login(bool enableGuest, string account)
    {
        if (_loginPage != null)
        {
            return;
        }
        _loginPage = new GameObject("UCLogin");
        UIInput input = Child(_loginPage, "Account").AddComponent<UIInput>();
        input.value = account;
        Button(_loginPage, "Login", () =>
        {
            if (input.value.Length > 0)
            {
                _sid = input.value;
                UnityEngine.Object.Destroy(_loginPage);
                NativeCallback.Send("OnSDKLoginEnd", UCStatusCode.SUCCESS, "login success");
            }
        });
        Button(_loginPage, "Cancel", () =>
        {
            UnityEngine.Object.Destroy(_loginPage);
            NativeCallback.Send("OnSDKLoginEnd", UCStatusCode.LOGIN_EXIT, "login exit");
        });
    }

    public static string getSid()
    {
        return _sid;
    }

    public static void pay(bool showPayHistory, float amount, int ratio, string roleId, string roleName, string grade, string customInfo, string notifyUrl)
    {
        NativeCallback.Send("OnSDKPaymentEnd", "not paid", PayNotMade);
    }

    /// <summary>
    /// The float button (UCFloatButton) holds the platform's Logout.
    /// </summary>
    public static void createFloatButton()
    {
        if (_floatButton == null)
        {
            _floatButton = new GameObject("UCFloatButton");
            _floatButton.SetActive(false);
            Button(_floatButton, "Logout", () =>
            {
                _sid = null;
                NativeCallback.Send("OnPlayerLogoutPlatform", "logout");
            });
        }
    }

    public static void showFloatButton(int x, int y, bool visible)
    {
        if (_floatButton != null)
        {
            _floatButton.SetActive(visible);
        }
    }

    public static void destroyFloatButton()
    {
        if (_floatButton != null)
        {
            UnityEngine.Object.Destroy(_floatButton);
        }
    }

    public static void exitSDK()
    {
    }

    public static void submitExtendData(string type, string data)
    {
        Debug.Log("UCGameSdk.submitExtendData " + type + " " + data);
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    private static void Button(GameObject parent, string name, Action onClick)
    {
        GameObject button = Child(parent, name);
        button.AddComponent<UIButton>();
        UIEventListener.Get(button).onClick = go => onClick();
    }
}
