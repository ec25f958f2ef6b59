// Stand-in for the ad and analytics plugin: a shown ad, removed with Remove.
using UnityEngine;

public class AdViewPromise
{
	private string type;

	public AdViewPromise(string type)
	{
		this.type = type;
	}

	public void Remove()
	{
		EnginePlayer.Print("[ad] " + type + " removed");
	}
}
