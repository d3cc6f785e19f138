/// <summary>
/// None is -1 and the others run 0 to 3. The default value 0 is Empty.
/// </summary>
public enum Tour_Status
{
    None = -1,
    Empty = 0,
    Process = 1,
    Ready_Reward = 2,
    Getted_Reward = 3,
}
