/*
 * Static front end that turns sound requests into NotificationCenter posts handled by
 * AudioManager. One shared Hashtable carries the parameters and is rewritten by each call before
 * posting, so it holds only the latest request.
 */
using System.Collections;
using UnityEngine;

public class SoundHelper
{
	static Hashtable	s_Data = new Hashtable();
	
	/// <summary>
	/// Must run once before any Play call, since the handlers cast these keys; a second call would
	/// throw because Hashtable.Add rejects existing keys.
	/// </summary>
	public static void Init()
	{
		s_Data.Add("soundType", SoundType.FXSoundType.FX_COUNT);
		s_Data.Add("loop",		false);
		s_Data.Add("byPassJingle",		false);
	}

	public static void PlayFXSound(Component comp, SoundType.FXSoundType sound, bool loop = false)
	{
		s_Data["soundType"] = sound;
		s_Data["loop"] = loop;
		s_Data["byPassJingle"] = false;
		NotificationCenter.DefaultCenter.PostNotification(comp,"OnPlayFXSound",s_Data);
	}
	
	public static void PlayFXSoundByPassJingle(Component comp,SoundType.FXSoundType sound, bool loop = false)
	{
		s_Data["soundType"] = sound;
		s_Data["loop"] = loop;
		s_Data["byPassJingle"] = true;
		NotificationCenter.DefaultCenter.PostNotification(comp,"OnPlayFXSound",s_Data);
	}
	
	public static void StopFXSound(Component comp)
	{
		// Posts with no data; the receiver stops every effect whose emitter is this component's
		// object.
		NotificationCenter.DefaultCenter.PostNotification(comp,"OnStopFXSound");
	}
	
	public static void PlayJingle(Component comp,SoundType.FXSoundType sound)
	{
		// Only soundType is set; the jingle handler reads no other key.
		s_Data["soundType"] = sound;
		NotificationCenter.DefaultCenter.PostNotification(comp,"OnPlayJingle",s_Data);
	}
	
	public static void StopJingle(Component comp)
	{
		NotificationCenter.DefaultCenter.PostNotification(comp,"OnStopJingle");
	}
}
