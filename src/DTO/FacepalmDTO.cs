/// <summary>
/// Base of the facepalms; TooPoorFacepalmDTO adds the currency the player lacks.
/// </summary>
public class FacepalmDTO
{
}
