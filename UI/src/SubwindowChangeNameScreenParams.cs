/*
 * Subwindow parameters that add a close callback and an item-used flag.
 */
using System;
using QUATELOR.Navigation;
using QUATELOR.Screens;

public class SubwindowChangeNameScreenParams : SubwindowScreenParameters
{
	public Action CloseCallback;	
    public bool IsItemUsed = false;
}
