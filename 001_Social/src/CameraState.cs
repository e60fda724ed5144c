/*
 * Holds two plain data sets that camera behaviours and transitions read and write. One is the
 * camera's field of view, steering offset and local position. The other is the character and
 * target transforms, plus a snapshot of their values from the previous step.
 */
using UnityEngine;

public class CameraState
{
		public float FieldOfView { get; set; }
		public float Offset { get; set; }
		public Vector3 CameraLocalPosition { get; set; }
}

public class PBCharacterState
{
		public Vector3 CurrentCharacterVelocity { get; set; }
		public Transform CharacterTransform { get; set; }
		public Transform TargetTransform { get; set; }
		public Vector3 OldCharacterVelocity { get; set; }
		public Vector3 OldCharacterPosition { get; set; }
		public Vector3 OldTargetPosition { get; set; }
		public Vector3 OldCharacterLocalPosition { get; set; }
		public Quaternion OldCharacterRotation { get; set; }
		
		/// <summary>
		/// CharacterTransform and TargetTransform must be assigned before this call, or reading
		/// them throws. OldCharacterVelocity only copies CurrentCharacterVelocity, so the caller
		/// must keep that property up to date.
		/// </summary>
		public void CopyCurrentValuesToOldValues()
		{
				OldCharacterPosition = CharacterTransform.position;
				OldCharacterRotation = CharacterTransform.rotation;
				OldCharacterVelocity = CurrentCharacterVelocity;
				OldCharacterLocalPosition = CharacterTransform.localPosition;
				OldTargetPosition = TargetTransform.position;
		}
}
