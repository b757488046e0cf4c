namespace TJ.DevKit
{
	/// <summary>
	/// What an ad, a payment or a query reports back to its caller through CallbackInfo.
	/// </summary>
	public enum EventType
	{
		发放奖励,
		不发奖励,
		没有广告,
		曝光,
		关闭,
		结束
	}
}
