/*
 * Logs an ad offer close or success and forwards it, without data, to shopmain on the same
 * GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class result_AdPopcorn : MonoBehaviour
{
	public virtual void SendAdPopcornClose()
	{
		print("AD POPCORN! Cancel");
		GetComponent("shopmain").SendMessage("ResultSendAdPopcornClose");
	}

	public virtual void SendAdPopcornSucc()
	{
		print("AD POPCORN! Ok");
		GetComponent("shopmain").SendMessage("ResultSendAdPopcornSucc");
	}
}
