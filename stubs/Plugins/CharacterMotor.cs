// Stand-in for CharacterMotor (the engine's standard character movement script, in the game's variant with friction and sleep; no source here): the members the scripts use.
using UnityEngine;

// Moves its CharacterController by movement.velocity each physics step. The engine stand-in's controller hits nothing,
// so the ground is the height the motor last stood at: it leaves it only with an upward velocity and lands back on it.
[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour
{
    [System.Serializable]
    public class CharacterMotorMovement
    {
        public Vector3 velocity;
        public float gravity = 10f;
    }

    public CharacterMotorMovement movement = new CharacterMotorMovement();
    // The share of the horizontal speed lost per second.
    public float friction;
    // While set, the motor leaves the object alone.
    public bool sleep;

    private bool _grounded = true;
    private float _groundHeight;

    private void FixedUpdate()
    {
        if (sleep)
        {
            return;
        }
        float deltaTime = Time.deltaTime;
        Vector3 velocity = movement.velocity;
        float keep = Mathf.Max(0f, 1f - friction * deltaTime);
        velocity.x *= keep;
        velocity.z *= keep;
        if (_grounded && velocity.y <= 0f)
        {
            velocity.y = 0f;
            _groundHeight = transform.position.y;
        }
        else
        {
            velocity.y -= movement.gravity * deltaTime;
        }
        CharacterController controller = GetComponent<CharacterController>();
        CollisionFlags flags = controller != null ? controller.Move(velocity * deltaTime) : CollisionFlags.None;
        if (controller == null)
        {
            transform.position += velocity * deltaTime;
        }
        Vector3 position = transform.position;
        _grounded = (flags & CollisionFlags.Below) != 0 || position.y <= _groundHeight;
        if (_grounded && position.y < _groundHeight)
        {
            transform.position = new Vector3(position.x, _groundHeight, position.z);
            velocity.y = 0f;
        }
        movement.velocity = velocity;
    }

    public bool IsGrounded()
    {
        return _grounded;
    }
}
