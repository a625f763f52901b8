/*
 * Passes one iOS channel's login, payment, logout and low-memory callbacks to SDKManager. Messages
 * are '&'-separated key=value lists read by substring match. The login token is forwarded under a
 * "sid" query key. The ISDKProvider members are explicit, reached only through the interface, and
 * here only log, return fixed values or do nothing.
 */
using Common.ToolSDK;
using System;
using UnityEngine;
using Quaterex.ProjectM.SDK;

public class IOSPPAssistantSDKProvider : MonoBehaviour, ISDKProvider
{ 
    void ISDKProvider.StartInit()
    {
        Debug.WriteLine("IOSPPAssistantSDKProvider ISDKProvider.StartInit()");
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
        }
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.WriteLine("IOSPPAssistantSDKProvider ISDKProvider.StartSDKLogin()");
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
        }
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("IOSPPAssistantSDKProvider::CreateGameRole   Do without");
    }
    
    void ISDKProvider.SwitchAccount()
    {
    }
    
    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.WriteLine("IOSPPAssistantSDKProvider ISDKProvider.StartSDKLogin()");
        
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
        }
    }
	#region public method
	string ISDKProvider.GetChannelName()
	{
		return "PPIOS";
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
    
    /// <summary>
    /// Reads only result and tokenKey, so the user name sent to SDKManager is always empty. For
    /// example, "result=1&amp;tokenKey=abc" forwards (1, "", "?sid=abc").
    /// </summary>
    public void OnSDKLoginEnd(string msg)
    {
        Debug.WriteLine("IOSPPAssistantSDKProvider login end");
        string[] param = msg.Split(new char[]{'&'});
        int result = -1;
        string userName = string.Empty;
        string pToken = string.Empty;
        foreach (string content in param)
        {
            if (content.Contains("result="))
            {
                // Because the loop does not break, a repeated result field overwrites the earlier
                // one. A non-integer value makes int.Parse throw.
                result = int.Parse(content.Replace("result=",string.Empty));
            }
            if(content.Contains("tokenKey="))
            {
                pToken = content.Replace("tokenKey=",string.Empty);
            }
        }
        // The prefix here is "?sid=", not the "?token=" used in the other parsers. With no
        // tokenKey field, it is just "?sid=".
        string token = "?sid=" + pToken;
        
        SDKManager.instance.OnSDKLoginEnd(result,userName,token);
    }
    
    public void OnSDKPaymentEnd(string msg)
    {   
        Debug.WriteLine("IOSPPAssistantSDKProvider Payment end " + msg);
        string[] param = msg.Split(new char[]{'&'});
        // Defaults to 1 if the message carries no result field. Only the first result field
        // counts.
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
    
    public void OnPlayerLogoutPlatform(string msg)
    {
        Debug.WriteLine("IOSPPAssistantSDKProvider OnPlayerLogoutPlatform");
        SDKManager.instance.OnPlayerLogoutPlatform();
    }
    
	public void OnMemoryLow()
	{
		SDKManager.instance.OnMemoryLow();
	}
}
