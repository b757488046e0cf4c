// Stand-in for the pay plugin's Android side (the activity CoolpayPay reaches through
// AndroidJavaClass). It answers every pay as not paid; only a test's own call to AnswerNextPaid
// makes it answer paid.
using UnityEngine;

public class StandInPayActivity
{
	private string callbackObject;
	private string callbackMethod;
	private bool nextPaid = false;

	public void AnswerNextPaid()
	{
		nextPaid = true;
	}

	public void setCallBack(string gameObject, string method)
	{
		callbackObject = gameObject;
		callbackMethod = method;
	}

	public void init(string appId, string appKey, int direction)
	{
		Debug.Log("Pay init " + appId + " direction " + direction);
	}

	public void login()
	{
		Debug.Log("Pay login");
	}

	/// <summary>
	/// Answers on the next frame, as Android's messages to Unity arrive.
	/// </summary>
	public void pay(string cents, string name, string description)
	{
		Debug.Log("Pay " + cents + " cents for " + name);
		Engine.SendMessageNextFrame(callbackObject, callbackMethod, nextPaid ? "success" : "fail");
		nextPaid = false;
	}
}
