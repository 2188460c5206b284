/// <summary>
/// Two team values, in order Red then Blue.
/// </summary>
public enum Team
{
    Red,
    Blue
}
