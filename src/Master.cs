using UnityEngine;

/// <summary>
/// 유닛 계열(Unit_Base, Control_Unit_Move)의 공통 부모.
/// 위치 벡터를 축별로 잘라 쓰는 도우미를 가진다.
/// </summary>
public class Master : MonoBehaviour
{
	/// <summary>
	/// 루트의 월드 높이. 쓰면 x, z 는 그대로 두고 높이만 바꾼다.
	/// </summary>
	public float y
	{
		get { return transform.position.y; }
		set
		{
			Vector3 pos = transform.position;
			pos.y = value;
			transform.position = pos;
		}
	}

	// 현재 월드 위치
	public Vector3 XYZ()
	{
		return transform.position;
	}

	// y 성분만 남긴 벡터
	public Vector3 Y(Vector3 vec)
	{
		return new Vector3(0f, vec.y, 0f);
	}

	public Vector3 Y(float fY)
	{
		return new Vector3(0f, fY, 0f);
	}

	// 바닥면(x, z) 성분만 남긴 벡터
	public Vector3 XZ(Vector3 vec)
	{
		return new Vector3(vec.x, 0f, vec.z);
	}
}
