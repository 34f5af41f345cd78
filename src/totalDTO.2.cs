/// <summary>
/// Pairs integer token and knowledge counts; exchangeDTO nests one as its total.
/// </summary>
public class totalDTO
{
    public int tokens;
    public int knowledge;
}
