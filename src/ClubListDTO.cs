/// <summary>
/// One page of club summaries, with the current, previous and next page numbers.
/// </summary>
public class ClubListDTO
{
    public ClubFrontDTO[] clubs;
	public int current_page;
	public int prev_page;
	public int next_page;
}
