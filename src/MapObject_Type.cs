public enum MapObject_Type : int
{
	None = -1,
	
	/// <summary>
	/// Implicit values 0 to 3.
	/// </summary>
	Forest_Object_0000,	////나무배경	x
	Forest_Object_0001,	////나무다리_0000 (캐릭터 작음)
	Forest_Object_0002,	////나무계단_0001
	Forest_Object_0003,	////나무계단_0000
}
