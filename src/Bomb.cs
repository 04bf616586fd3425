using UnityEngine;
using System.Collections;

public class Bomb : FallingObject
{
	public tk2dAnimatedSprite	m_Explosion;
	
	// Use this for initialization
	public override void Start ()
	{
		base.Start();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnObjectFallenFromConveyorBelt");
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnObjectFallenFromConveyorBelt(NotificationCenter.Notification notif)
	{
		GameObject go = (GameObject) notif.data["object"];
		if(go == gameObject)
		{
			Hashtable data = new Hashtable();
			data.Add("object",GetComponent<MovingObject>());
			NotificationCenter.DefaultCenter.PostNotification(this, "OnMovingObjectRemoved", data);
			
			// Hide the bomb and show the explosion
			renderer.enabled = false;
			m_Explosion.gameObject.SetActive(true);
			m_Explosion.Play();
			m_Explosion.animationCompleteDelegate = OnExplosionFinished;
			
			// Broadcast explosion with the bomb for track purpose
			data.Add("bomb",this);
			NotificationCenter.DefaultCenter.PostNotification(this,"OnBombExploded",data);
			
			// Play sound
			SoundHelper.PlayFXSound(this,SoundType.FXSoundType.FX_IG_EXPLOSION);
		}
	}
	
	void OnExplosionFinished(tk2dAnimatedSprite sprite, int index)
	{
		OnGamePreReset();
	}
}
