/// <summary>
/// Five action kinds, implicitly valued 0 to 4 in declared order.
/// </summary>
public enum FacebookActionTypes
{
    SEND,
    ASKFOR,
    TURN,
    GIFT,
    INVITE
}
