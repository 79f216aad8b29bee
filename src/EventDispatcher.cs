/*
 * Minimal multicast event: handlers subscribe with AddListener += and Dispatch hands them its
 * arguments as one object array.
 */
using System;

public delegate void EventHandler(params object[] args);

/// <summary>
/// Lightweight dispatcher class
/// </summary>
public class EventDispatcher
{
 	public event EventHandler AddListener;
 
 	public void Dispatch(params object[] args)
 	{
 		if (AddListener != null)
 		{
 			AddListener(args);
 		}
 	}
}
