/*
 * Drives a camera's local position toward a rest point at height PosY and depth PosZ, adding a
 * decaying random shake on top. SetShake starts a shake. Each LateUpdate removes the previous
 * frame's offset and eases toward the rest point at twice the stage delta time. It then reapplies
 * either a freshly picked offset or zero.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour 
{
	public float PosZ = 1f;

	public float OffsetY = .0f;
	public float OffsetZ = .0f;

	public float ShakeTurn = 0.05f;
	public float ShakeTurnTime = 0.05f;
	public float ReduceValue = 0.7f;

	public bool IsShake = false;

	public float ShakePower = 0f;
	public float ShakeTime = 0.0f;

	private float PosY = -0.2f;

	private void Awake()
	{
		PosY = 0.3f;
		transform.position = new Vector3(transform.position.x, PosY, transform.position.z);
	}

	public void SetPositionCenter() 
	{
		transform.localPosition = new Vector3(0, PosY, 0);
		PosZ = 0;
	}

	public void SetRotation() 
	{
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -transform.localPosition.z);
	}

	private void LateUpdate()
	{
		if(IsShake)
		{
			// Undoes the offset added at the end of the previous frame, so the lerp works from the
			// unshaken position.
			transform.localPosition -= new Vector3(0, OffsetY, OffsetZ);

			ShakeTurn -= Manager_Stage.DeltaTime;
			ShakeTime -= Manager_Stage.DeltaTime;

			if(ShakeTurn <= 0f)
			{
				float fRange = ShakePower * 0.7f;
				
				OffsetY = Random.Range(-fRange, fRange);
				OffsetZ = Random.Range(-ShakePower, ShakePower);
				
				ShakeTurn += ShakeTurnTime;
				// A new offset is picked every ShakeTurnTime seconds, and the power shrinks by
				// ReduceValue each time, for example from 1 to 0.7 and then to 0.49.
				ShakePower *= ReduceValue;

				if( ShakeTime <= 0f)
					IsShake = false;
			}
		}
		else
		{
			OffsetY = 0f;
			OffsetZ = 0f;
		}

		transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0, PosY, PosZ), Manager_Stage.DeltaTime*2f);
		transform.localPosition += new Vector3(0, OffsetY, OffsetZ);
	}

	public void SetShake(float fPower, float fTime)
	{
		IsShake = true;
		ShakePower = fPower;
		ShakeTime = fTime;
		ShakeTurn = ShakeTurnTime;
	}
}
