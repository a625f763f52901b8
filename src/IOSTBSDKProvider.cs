/*
 * Connects one iOS channel's callbacks to SDKManager: init, login, payment, app return, logout,
 * leave and low memory. Each message is split on '&' and its key=value fields are read by
 * substring match. Login keeps the user id in a field across calls and builds both the forwarded
 * id and the token from it. The explicit ISDKProvider members only log, return fixed values or do
 * nothing.
 */
using Common.ToolSDK;
using System;
using UnityEngine;
using Quaterex.ProjectM.SDK;

public class IOSTBSDKProvider : MonoBehaviour, ISDKProvider
{
    /// <summary>
    /// Holds the last user id parsed by OnSDKLoginEnd. It starts as null and lives as long as the
    /// component, so it carries over between logins.
    /// </summary>
    private string _uid;

    void ISDKProvider.StartInit()
    {
        Debug.WriteLine("IOSTBSDKProvider ISDKProvider.StartInit()");
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
        }
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.WriteLine("IOSTBSDKProvider ISDKProvider.StartSDKLogin()");
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
        }
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("IOSTBSDKProvider::CreateGameRole   Do without");
    }
    
    void ISDKProvider.SwitchAccount()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer) 
        {
        }
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
		}
    }

	void ISDKProvider.AntiAddictionQuery()
	{
		
	}

	void ISDKProvider.RealNameRegister()
	{
		
	}

	void ISDKProvider.ExitGame()
	{

    }
	#region public method

	string ISDKProvider.GetChannelName()
	{
		return "TBIOS";
	}
	string ISDKProvider.GetDeviceId()
	{
		return null;
	}
	void ISDKProvider.EnterGameForum()
	{
		
	}
	
	void ISDKProvider.ShowSDKToolbar(bool show)
	{

	}
    void ISDKProvider.ShowUserCenter()
    {
      
    }
    void ISDKProvider.SpecialiCloudProcess()
    {
        
    }
	#endregion public method
    
    void Awake()
    {
        
    }

	/// <summary>
	/// For example, "result=0" gives OnInitEnd(0, ""). A missing result field gives -1, and a
	/// non-integer value makes int.Parse throw.
	/// </summary>
	public void OnSDKInitEnd(string msg)
	{
		Debug.WriteLine("TBSDK init end " + msg);
		string[] param = msg.Split(new char[]{'&'});
		int result = -1;
		foreach(string content in param)
		{
			if (content.Contains("result=")) 
			{
				result = int.Parse(content.Replace("result=",string.Empty));
			}
		}	

		SDKManager.instance.OnInitEnd(result,string.Empty);
	}

    public void OnSDKLoginEnd(string msg)
    {
        Debug.WriteLine("TBSDK login end");
        string[] param = msg.Split(new char[]{'&'});
        int result = -1;
        string sid = string.Empty;

        foreach (string content in param)
        {
            if (content.Contains("result="))
            {
                result = int.Parse(content.Replace("result=",string.Empty));
            }
            if (content.Contains("userId="))
            {
                // Written straight to the field, so a login message without userId leaves the
                // previous id in place.
                _uid = content.Replace("userId=",string.Empty);
            }
            if(content.Contains("sessionId="))
            {
                sid = content.Replace("sessionId=",string.Empty);
            }
        }

        // For example, "result=0&userId=7&sessionId=s9" gives "?uid=7&token=s9". If no userId has
        // arrived yet, _uid is null, which concatenates as empty and gives "?uid=&token=s9".
        string token = "?uid=" + _uid + "&token=" + sid;
        SDKManager.instance.OnSDKLoginEnd(result,_uid,token);
    }

	public void OnSDKPaymentEnd(string msg)
	{   
        Debug.WriteLine("TBSDK Payment end " + msg);
        string[] param = msg.Split(new char[]{'&'});
        // Defaults to 1, and only the first result field is used.
        int result = 1;
		foreach(string content in param)
		{
			if (content.Contains("result=")) 
			{
				result = int.Parse(content.Replace("result=",string.Empty));
				break;
			}
		}

		SDKManager.instance.OnSDKRechargeEnd((SDKManager.SDKRechargeRet)result);
	}

    /// <summary>
    /// Forwards to SDKManager.OnAppReturn without reading msg.
    /// </summary>
    public void OnAppReturn(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnHomeButtonPause");
        SDKManager.instance.OnAppReturn();
    }

    public void OnPlayerLogoutPlatform(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnPlayerLogoutPlatform");
        SDKManager.instance.OnPlayerLogoutPlatform();
    }

    public void OnPlayerLeavePlatform(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnPlayerLeavePlatform");
        SDKManager.instance.OnPlayerLeavePlatform();
    }
   
	public void OnMemoryLow()
	{
		SDKManager.instance.OnMemoryLow();
	}
}
