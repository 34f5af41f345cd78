public class GiftingDTO
{
}
