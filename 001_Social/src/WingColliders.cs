using UnityEngine;

public class WingColliders : MonoBehaviour 
{
	/// <summary>
	/// We use an array of colliders to increase probability of collision with pins
	/// </summary>
	public GameObject[] colliders;
	
	/// <summary>
	/// A quick reference to the player character
	/// </summary>
	private ArcadeCharacter _character;
	
	/// <summary>
	/// Are the colliders currently active?
	/// </summary>
	public bool CollidersAreActive
	{
		get
		{
			// Only the first collider is checked; all of them are toggled together by
			// ActivateColliders.
			return colliders[0].active;
		}
	}
	
	
	void Start () 
	{
		if(colliders == null || colliders.Length < 2)
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("Wing colliders not properly setup.");
			}
		}
		// Runs even when the setup warning fires; a scene without a Player-tagged object throws
		// here.
		_character = GameObject.FindGameObjectWithTag("Player").GetComponent<ArcadeCharacter>();
	}
	
	void FixedUpdate () 
	{
		if(CollidersAreActive && _character.IsShoting)
		{
			foreach (GameObject collider in colliders) 
			{
				Transform colliderTransform = collider.transform;
			
				// Each collider casts 7.5 units ahead along the bear's facing direction, hitting
				// every pin in that line, not only the first.
				RaycastHit[] hits = Physics.RaycastAll(colliderTransform.position, _character.visualBear.transform.forward, 7.5f 
													  ,1 << LayerMask.NameToLayer("Pins")
													   );
				
				foreach (RaycastHit hitInfo in hits) 
				{
					ArcadePin pin = hitInfo.transform.gameObject.GetComponent<ArcadePin>();
					if(pin)
					{
						pin.OnCollisionWithCharacter(true);
						// Half of the force a direct body hit applies, scaled by the character's
						// speed and mass.
						hitInfo.rigidbody.AddForceAtPosition(hitInfo.normal * -1 * _character.GetVelocity().magnitude * _character.rigidbody.mass * 0.5f, hitInfo.point);
					}
				}
			}
		}
	}
	
	public void ActivateColliders(bool pActivate)
	{
		foreach(GameObject collider in colliders)
		{
			collider.SetActiveRecursively(pActivate);
		}
	}
}
