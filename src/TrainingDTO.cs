/// <summary>
/// Training payload: timing data, fish id, tokens, exchange, a training set and the current one.
/// </summary>
public class TrainingDTO
{
  public TrainingDataDTO training;
  public int fish_id;
  public int tokens;
  public ExchangeDTO exchange;
  public TrainingSetDTO training_set;
  public TrainingCurrentDTO training_set_current;
}
