/// <summary>
/// Max at 5 equals the count of the five members numbered 0 to 4.
/// </summary>
public enum Unit_Type
{
    탱커 = 0,
    딜러 = 1,
    서포터 = 2,
    원거리딜러 = 3,
    근접딜러 = 4,
    Max = 5,
}
