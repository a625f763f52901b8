/*
 * Implements the SDK provider interface for iOS and hands SDK results to the shared SDKManager
 * instance. Most interface methods only log, run an empty platform check or return fixed values.
 * The public handlers take a message of key=value pairs joined by '&', pull out the fields they
 * need and forward them to the matching SDKManager method. No state is kept between calls.
 */
using Common.ToolSDK;
using System;
using UnityEngine;
using Quaterex.ProjectM.SDK;

public class IOSCMGESDKProvider : MonoBehaviour, ISDKProvider {
	void ISDKProvider.StartInit()
	{
		Debug.WriteLine("IOSCMGEProvider ISDKProvider.StartInit()");

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
		}
	}
	
	void ISDKProvider.StartSDKLogin()
	{
		Debug.WriteLine("IOSCMGEProvider ISDKProvider.StartSDKLogin()");

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
		}
	}
	
	void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
	{
		Debug.Log("IOSCMGEProvider::CreateGameRole   Do without");
	}
    
    void ISDKProvider.SwitchAccount()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer) 
        {
        }
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
	{
		Debug.WriteLine("IOSCMGEProvider ISDKProvider.StartSDKLogin()");

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
		}
    }
	#region public method
	string ISDKProvider.GetChannelName()
	{
		return "CMGEIOS";
	}
	string ISDKProvider.GetDeviceId()
	{
		// Callers get null instead of a device identifier.
		return null;
	}
	void ISDKProvider.EnterGameForum()
	{
		
	}
	void ISDKProvider.ShowSDKToolbar(bool show)
	{
		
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

	public void OnSDKInitEnd(string msg)
	{
		Debug.WriteLine("IOSCMGEProvider init end " + msg);
		// A key is matched anywhere in a segment, and Replace strips every copy of the key text.
		// So "result=0" gives 0, while a value that is not an integer makes int.Parse throw before
		// SDKManager is notified.
		string[] param = msg.Split(new char[]{'&'});
		int result = -1;
		foreach(string content in param)
		{
			if (content.Contains("result=")) 
			{
				result = int.Parse(content.Replace("result=",string.Empty));
			}
		}	

		// If no segment holds "result=", the manager receives -1.
		SDKManager.instance.OnInitEnd(result,string.Empty);
	}

    public void OnSDKLoginEnd(string msg)
    {
        Debug.WriteLine("IOSCMGEProvider login end");
        string[] param = msg.Split(new char[]{'&'});
        int result = -1;
        string userName = string.Empty;
        string pToken = string.Empty;
        foreach (string content in param)
        {
            if (content.Contains("result="))
            {
                result = int.Parse(content.Replace("result=",string.Empty));
            }
            if (content.Contains("userId="))
            {
                // If a key appears more than once, the last segment wins, because each match
                // overwrites the earlier value.
                userName = content.Replace("userId=",string.Empty);
            }
            if(content.Contains("paramToken="))
            {
                pToken = content.Replace("paramToken=",string.Empty);
            }
        }
        // For "result=0&userId=42&paramToken=abc" the token becomes "?userId=42&token=abc". A
        // missing field leaves an empty value after its '=' sign.
        string token = "?userId=" + userName + "&token=" + pToken;
        

        SDKManager.instance.OnSDKLoginEnd(result,userName,token);
    }

	public void OnSDKPaymentEnd(string msg)
	{   
		Debug.WriteLine("TDSDK Payment end " + msg);
		string[] param = msg.Split(new char[]{'&'});
		// Unlike init and login, the default here is 1, and the loop breaks at the first result
		// segment, so later ones are ignored.
		int result = 1;
		foreach(string content in param)
		{
			if (content.Contains("result=")) 
			{
				result = int.Parse(content.Replace("result=",string.Empty));
				break;
			}
		}

		// The parsed integer is cast to SDKRechargeRet without any range check.
		SDKManager.instance.OnSDKRechargeEnd((SDKManager.SDKRechargeRet)result);
	}

    /// <summary>
    /// The message is ignored, and only the event itself is forwarded.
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
    
	/// <summary>
	/// This handler takes no message, unlike the other handlers.
	/// </summary>
	public void OnMemoryLow()
	{
		SDKManager.instance.OnMemoryLow();
	}

    public void OnPlayerLeavePlatform(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnPlayerLeavePlatform");
        SDKManager.instance.OnPlayerLeavePlatform();
    }
}
