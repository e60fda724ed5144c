/*
 * When this collider hits an object tagged Pin, it tells the pin's ArcadePin about the character
 * hit and pushes the pin away using the player's current speed.
 */
using UnityEngine;

public class PinCollider : MonoBehaviour
{
    public CharacterMotor motor;

    void Start()
    {
        // Needs an object tagged Player that has a CharacterMotor.
        motor = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>();
    }

    public void OnCollisionEnter(Collision pCol)
    {
        if (pCol.gameObject.tag == "Pin")
        {
            pCol.gameObject.GetComponent<ArcadePin>().OnCollisionWithCharacter(true);
            
            foreach (ContactPoint contact in pCol.contacts)
            {
                if (pCol.rigidbody && motor && motor.movement != null)
                {
                    // For each contact, one force pushes against the contact normal and one along
                    // this object's forward, each sized speed × 400; at speed 5 both are 2000.
                    // Gravity is then turned on for the pin.
                    pCol.rigidbody.AddForceAtPosition(contact.normal * motor.movement.velocity.magnitude * -400, contact.point);
                    pCol.rigidbody.AddForceAtPosition(this.transform.forward * motor.movement.velocity.magnitude * 400, contact.point);
                    pCol.rigidbody.useGravity = true;
                }
                else
                {
                    if (LogManager.AllowsLog()) { Debug.LogError("The rigidbody reference was lost"); }
                }
            }
        }
    }
}
