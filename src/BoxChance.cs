/// <summary>
/// Box outcome choices stored as explicit integers from 0 (Default) to 4.
/// </summary>
public enum BoxChance
{
    Default = 0,
    BallOrProp = 1,
    BallOne = 2,
    BallTwo = 3,
    BallThree = 4
}
