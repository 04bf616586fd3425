/*
 * Base behaviour for interactive objects: empty virtual hooks for subclasses, plus an enable flag
 * that the interaction enable and disable notifications toggle.
 */
using UnityEngine;


[AddComponentMenu("Scripts/Interaction/InteractionBase")]
public class InteractionBase : MonoBehaviour {

	/// <summary>
	/// Whether the player is currently engaged with this interaction; subclasses set and clear it.
	/// </summary>
	protected bool m_IsActive;

	public DistributorInteraction m_Distributor;

	protected bool m_IsEnabled = true;

    public Vector2 m_IconPosition = new Vector2(16.0f, 32.0f);
	
	public virtual void Awake(){
        
	}

	// Use this for initialization
	public virtual void Start () {
		// The registered names match OnEnableInteractions and OnDisableInteractions below.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnEnableInteractions");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDisableInteractions");
	}
	
	// Update is called once per frame
	public virtual void Update () {
		
	}

	public virtual void Activate(bool playerActivation, bool bladeActivation = false) {}
	public virtual void DeActivate(bool playerActivation) {}

	public virtual Vector2 GetActualInteractivePoint()
	{
		return Vector2.zero;
	}

	public virtual bool IsInteractiveWithPNJ(){
		return false;
	}

	public virtual void OnEnter(MovingObject obj){}
	public virtual void OnExit(MovingObject obj){}
	public virtual void OnStay(MovingObject obj){}
    public virtual bool IsActivable() {
        return m_IsEnabled;
    }

	public void ForceEnable(bool enable){
		m_IsEnabled = enable;
	}

	protected void OnEnableInteractions(){
		// When a distributor is linked, interactions re-enable only once its push count reaches 2.
		if( m_Distributor == null || m_Distributor.GetPushCount() >= 2 ){
			m_IsEnabled = true;
		}
	}
	protected void OnDisableInteractions(){

		// OnExit runs before the flag is cleared because subclass OnExit methods return early once
		// m_IsEnabled is false.
		MovingObject movingObject = GameObject.Find("Perso").GetComponent<MovingObject>();
		OnExit(movingObject);

		m_IsEnabled = false;
	}
}
