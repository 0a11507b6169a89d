/*
 * Loading window singleton whose init, open and close steps only call the base window behaviour.
 */
using UnityEngine;

public class WndLoading:BaseWndSingleton<WndLoading,WndLoadingMono>
{
	public WndLoading():base()
	{
		
	}
	public override void OnInit (GameObject _wnd)
	{
		base.OnInit (_wnd);
	}
	
	public override void OnOpen ()
	{
		base.OnOpen ();
	}
	
	public override void OnClose ()
	{
		base.OnClose ();
	}
}
