/*
 * Forwards login and payment results from an iOS store channel to SDKManager.instance. Each public
 * On… method takes one message string, splits it on '&', reads key=value fields and passes typed
 * values on. The ISDKProvider members are explicit implementations, so they can be called only
 * through an ISDKProvider reference; here they log, return fixed values or do nothing. A
 * successful payment also sends its receipt data to a billing URL before SDKManager hears the
 * outcome.
 */
using Common.ToolSDK;
using System;
using UnityEngine;
using Quaterex.ProjectM.SDK;

public class IOSAppStoreSDKProvider : MonoBehaviour, ISDKProvider
{ 
	private string[] productIds = new string[]{
		"com.dorsalio.hhjh.seven",
		"com.dorsalio.hhjh.six",
		"com.dorsalio.hhjh.five",
		"com.dorsalio.hhjh.four",
		"com.dorsalio.hhjh.three",
		"com.dorsalio.hhjh.two",
		"com.dorsalio.hhjh.one"
	};
    void ISDKProvider.StartInit()
    {
        Debug.WriteLine("IOSAppStoreSDKProvider ISDKProvider.StartInit()");
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
        }
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.WriteLine("IOSAppStoreSDKProvider ISDKProvider.StartSDKLogin()");
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
        }
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("IOSAppStoreSDKProvider::CreateGameRole   Do without");
    }
    
    void ISDKProvider.SwitchAccount()
    {
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
		Debug.WriteLine("IOSAppStoreSDKProvider ISDKProvider.StartSDKLogin()");

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
		}
    }

    /// <summary>
    /// Returns null, so callers get no device id from this channel.
    /// </summary>
    string ISDKProvider.GetDeviceId()
    {
        return null;
    }
	#region public

	string ISDKProvider.GetChannelName()
	{
		return "appstoreIOS";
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
    /// Parses a message such as "result=0&amp;userId=42&amp;accessToken=abc" into result 0,
    /// userName "42" and token "?code=abc". Fields may come in any order, and because the loop
    /// never stops early, a later duplicate overwrites an earlier one.
    /// </summary>
    public void OnSDKLoginEnd(string msg)
    {
        Debug.WriteLine("IOSAppStoreSDKProvider login end");
        string[] param = msg.Split(new char[]{'&'});
        // Stays -1 when no result field arrives. An empty message splits into one empty string, so
        // it also leaves this value at -1.
        int result = -1;
        string userName = string.Empty;
        string pToken = string.Empty;
        foreach (string content in param)
        {
            if (content.Contains("result="))
            {
                // Contains matches the key anywhere in the piece, and Replace strips every copy of
                // it. If the remainder is not an integer, int.Parse throws and SDKManager is never
                // called.
                result = int.Parse(content.Replace("result=",string.Empty));
            }
            if (content.Contains("userId="))
            {
                userName = content.Replace("userId=",string.Empty);
            }
            if(content.Contains("accessToken="))
            {
                pToken = content.Replace("accessToken=",string.Empty);
            }
        }
        string token = "?code=" + pToken;

        SDKManager.instance.OnSDKLoginEnd(result,userName,token);
    }

	public void OnSDKPaymentEnd(string msg)
	{   
        Debug.WriteLine("IOSAppStoreSDKProvider Payment end " + msg);
        string[] param = msg.Split(new char[]{'&'});
        // Payment defaults to 1 rather than -1, so a message with no result field is reported as
        // code 1.
        int result = 1;
        string receipt = string.Empty;
        string productId = string.Empty;
        string transactionId = string.Empty;



        foreach(string content in param)
		{
			if (content.Contains("result=")) 
			{
				result = int.Parse(content.Replace("result=",string.Empty));
			}
            if (content.Contains("receipt="))
            {
                receipt = content.Replace("receipt=",string.Empty);
            }
            if(content.Contains("productId="))
            {
                productId = content.Replace("productId=",string.Empty);
            }
            if(content.Contains("transactionId="))
            {
                transactionId = content.Replace("transactionId=",string.Empty);
            }
		}
        
        // Only result 0 sends the billing request. For example,
        // "result=0&receipt=R&productId=P&transactionId=T" produces a URL ending
        // "?receipt-data=R&ProductId=P&transactionId=T&UserId=…&ServerName=…".
        if(result == 0)
        {
            string url = Quaterex.ProjectM.Core.GameClient.instance.preferences.iOSAppstoreBillingUrl +
                "?receipt-data=" + receipt + "&ProductId=" + productId + "&transactionId=" + transactionId + 
                 "&UserId=" + Quaterex.ProjectM.Core.GameClient.instance.UserUID + "&ServerName=" + Quaterex.ProjectM.Core.GameClient.instance.playerContext.ServerDNName;


            System.Net.WebClient client = new System.Net.WebClient();
            // DownloadString blocks the calling thread until the server replies. If it throws,
            // OnSDKRechargeEnd below is not reached.
            string verifyResult = client.DownloadString(url);
        }

        // The int is cast straight to SDKRechargeRet, so a code with no named enum member is
        // passed on as its bare numeric value.
        SDKManager.instance.OnSDKRechargeEnd((SDKManager.SDKRechargeRet)result);
    }
    
    public void OnPlayerLogoutPlatform(string msg)
    {
        Debug.WriteLine("IOSAppStoreSDKProvider OnPlayerLogoutPlatform");
        SDKManager.instance.OnPlayerLogoutPlatform();
    }
    
	public void OnMemoryLow()
	{
		SDKManager.instance.OnMemoryLow();
	}
}
