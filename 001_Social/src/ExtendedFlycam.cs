/*
 * Drives a free-flying mouse-look camera from per-frame input. Start locks the cursor. Each Update
 * adds mouse motion to stored yaw and pitch and rebuilds the rotation from them. It then moves the
 * camera along its own axes, at a speed set by whether Shift or Control is held. It also toggles
 * cursor lock with Home and writes the camera's rounded height to a text object found by tag.
 */
using UnityEngine;

/*
 * FEATURES
 * WASD/Arrows:    Movement
 *          Space: Climb
 *          E:     Drop
 *          Shift: Move faster
 *        Scroll:  Move forward/backward
 *      Control:   Move slower
 *      Home:      Toggle mouse lock.
*/

public class ExtendedFlycam : MonoBehaviour
{
	/// <summary>
	/// Degrees per second per unit of mouse axis input; scaled by Time.deltaTime so turning speed
	/// does not depend on frame rate.
	/// </summary>
	public float cameraSensitivity = 90;
	public float climbSpeed = 12;
	public float normalMoveSpeed = 14;
	/// <summary>
	/// Divides normalMoveSpeed while Control is held: with the defaults, 14 / 2 = 7 units per
	/// second.
	/// </summary>
	public float slowMoveFactor = 2;
	/// <summary>
	/// Multiplies normalMoveSpeed while Shift is held: with the defaults, 14 * 4 = 56 units per
	/// second.
	/// </summary>
	public float fastMoveFactor = 4;
	public float scrollMoveFactor =5;
	/// <summary>
	/// Accumulated yaw in degrees; it is never wrapped, so it can grow without bound.
	/// </summary>
	private float rotationX = 0.0f;
	private float rotationY = 0.0f;
	
	private float lookPointHeight;
	private GameObject lookPointMessage;
	
	private GUIText infoText;

	void Start ()
	{
		Screen.lockCursor = true;
	}

	void Update ()
	{
		rotationX += Input.GetAxis("Mouse X") * cameraSensitivity * Time.deltaTime;
		rotationY += Input.GetAxis("Mouse Y") * cameraSensitivity * Time.deltaTime;
		// Pitch is clamped so the view stops at straight up or straight down instead of flipping
		// over.
		rotationY = Mathf.Clamp (rotationY, -90, 90);
		
		// The rotation is rebuilt each frame from the two stored angles rather than added to, so
		// no roll builds up. Pitch is applied about the yawed local left axis, and a positive
		// rotationY tilts the view upward.
		transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
		transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);
		
		// Shift is tested first, so it wins when Shift and Control are both held.
		if (Input.GetKey (KeyCode.LeftShift)||Input.GetKey(KeyCode.RightShift))
		{
			// A scroll-wheel delta pushes the camera forward or back on top of the Vertical axis
			// input.
			transform.position += transform.forward * (normalMoveSpeed * fastMoveFactor) * (Input.GetAxis("Mouse ScrollWheel")*scrollMoveFactor) * Time.deltaTime;
			transform.position += transform.forward * (normalMoveSpeed * fastMoveFactor) * Input.GetAxis("Vertical") * Time.deltaTime;
			transform.position += transform.right * (normalMoveSpeed * fastMoveFactor) * Input.GetAxis("Horizontal") * Time.deltaTime;
		}
		else if (Input.GetKey (KeyCode.LeftControl)||Input.GetKey(KeyCode.RightControl))
		{
			transform.position += transform.forward * (normalMoveSpeed / slowMoveFactor) * (Input.GetAxis("Mouse ScrollWheel")*5) * Time.deltaTime;
			transform.position += transform.forward * (normalMoveSpeed / slowMoveFactor) * Input.GetAxis("Vertical") * Time.deltaTime;
			transform.position += transform.right * (normalMoveSpeed / slowMoveFactor) * Input.GetAxis("Horizontal") * Time.deltaTime;
		}
		else
		{
			transform.position += transform.forward * normalMoveSpeed * (Input.GetAxis("Mouse ScrollWheel")*5) * Time.deltaTime;
			transform.position += transform.forward * normalMoveSpeed * Input.GetAxis("Vertical") * Time.deltaTime;
			transform.position += transform.right * normalMoveSpeed * Input.GetAxis("Horizontal") * Time.deltaTime;
		}
	
		// Climbing and dropping ignore the speed mode and move along the camera's own up axis;
		// holding Space and E together cancels out.
		if (Input.GetKey (KeyCode.Space))
		{
			transform.position += transform.up * climbSpeed * Time.deltaTime;
		}
		
		if (Input.GetKey (KeyCode.E))
		{
			transform.position -= transform.up * climbSpeed * Time.deltaTime;
		}

		if (Input.GetKeyDown (KeyCode.Home))
		{
			// GetKeyDown fires once per press, so holding Home does not flicker the lock.
			Screen.lockCursor = (Screen.lockCursor == false) ? true : false;
		}
		
		lookPointHeight = transform.position.y;
		
		// Mathf.Round sends halves to the even integer, so 12.5 shows as 12 and 13.5 as 14.
		lookPointHeight = Mathf.Round(lookPointHeight);
		
		// Initialize the text info 
		if( lookPointMessage == null )
		{
			// The tag search runs only while lookPointMessage is null; once it is found, later
			// frames reuse the cached GUIText.
			lookPointMessage = GameObject.FindGameObjectWithTag( "LookPointInfoText");	
			infoText = lookPointMessage.GetComponent<GUIText>();
		}
		
		if(	infoText != null )
		{
			infoText.text = "Camera height: " + lookPointHeight.ToString() + " units";
		}
	}
}
