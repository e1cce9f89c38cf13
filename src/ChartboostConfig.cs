using UnityEngine;

public class ChartboostConfig
{

	#region singleton
	private static ChartboostConfig mInstance;
	
	public static ChartboostConfig Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new ChartboostConfig();
			}
			return mInstance;
		}
	}
	#endregion

	private static readonly string AndroidBridge = "com.supersonic.unity.androidbridge.AndroidBridge";
	
	/// <summary>
	/// Static, so every instance shares the bridge fetched by the latest constructor call.
	/// </summary>
	private static AndroidJavaObject _androidBridge;
	
	public ChartboostConfig()
	{
		// The using block disposes the class handle, while the returned bridge object stays held.
		using (var pluginClass = new AndroidJavaClass(AndroidBridge))
		{
			_androidBridge = pluginClass.CallStatic<AndroidJavaObject>("getInstance");
		}
	}
	/// <summary>
	/// Sets the Chartboost application ID.
	/// </summary>
	/// <param name="appId">App ID.</param>
	public void setAppId(string appId)
	{
		_androidBridge.Call("setChartboostAppId", appId);
	}
	
	/// <summary>
	/// Sets the Chartboost application signature.
	/// </summary>
	/// <param name="appSignature">App signature.</param>
	public void setAppSignature(string appSignature)
	{
		_androidBridge.Call("setChartboostAppSignature", appSignature);
	}
}
