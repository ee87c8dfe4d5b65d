/*
 * Keeps the text of the last App42 result or exception in the shared static response field.
 */
using UnityEngine;
using System;
using com.shephertz.app42.paas.sdk.csharp;

public class Callback : App42CallBack
{
		public static string response=string.Empty;
		public void OnSuccess (object obj)
		{
				response = obj.ToString ();
		}

		public void OnException (Exception ex)
		{
		Debug.Log ("EDITEOR---" + ex.ToString ());
				response=ex.ToString();
		}
}
