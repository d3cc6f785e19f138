public enum Managed_Material_Type : int
{
	None = -1,

	/// <summary>
	/// The explicit values 0 to 2 fix each storage mode to its number.
	/// </summary>
	Download = 0,	// 다운로드 받아서 해당 폴더에 저장하자
	Resource = 1,	// 리소스 폴더 안에 저장하자
	Resources = 2,	// Resources 폴더 안에 저장하자
}
