/*
 * Holds serializable sound settings: BGM and SE volume levels, a mute flag, and separate BGM and
 * SE on/off switches that start on.
 */
using UnityEngine;

[System.Serializable]
public class AppSoundVolume {

    public float BGM = 1.0f;
	public float SE = 1.0f;
	public bool Mute;

	private bool isBGMOn;
	private bool isSEOn;

    public AppSoundVolume()
	{
        BGM = 1.0f;
		SE = 1.0f;
		Mute = false;

		isBGMOn = true;
        isSEOn = true;
	}

	public bool IsBGMOn
	{
		get { return isBGMOn; }
		set { isBGMOn = value; }
	}

	public bool IsSEOn
	{
		get { return isSEOn; }
		set { isSEOn = value; }
	}
}
