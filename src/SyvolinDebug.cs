/*
 * Wraps Unity's Debug logging so messages, errors and warnings are written only when isDebugBuild
 * is true.
 */
using UnityEngine;
using System;


public sealed class SyvolinDebug
{
	
	/// <summary>
	/// Read once when the class is first used. Because it is public, it can be changed at runtime
	/// to turn logging on or off.
	/// </summary>
	public static bool isDebugBuild = Debug.isDebugBuild;
	
	public static void Log(object message)
	{
		if(isDebugBuild)
		{
			Debug.Log(message);
		}
	}
	
	public static void Log(object message, UnityEngine.Object context)
	{
		if(isDebugBuild)
		{
			Debug.Log(message, context);
		}
	}
	
	public static void LogError(object message)
	{
		if(isDebugBuild)
		{
			Debug.LogError(message);
		}
	}
	
	public static void LogError(object message, UnityEngine.Object context)
	{
		if(isDebugBuild)
		{
			Debug.LogError(message, context);
		}
	}
	
	public static void LogWarning(object message)
	{
		if(isDebugBuild)
		{
			Debug.LogWarning(message.ToString());
		}
	}
	
	public static void LogWarning(object message, UnityEngine.Object context)
	{
		if(isDebugBuild)
		{
			Debug.LogWarning(message.ToString(), context);
		}
	}
}
