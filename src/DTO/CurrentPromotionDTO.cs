public class CurrentPromotionDTO
{
}
