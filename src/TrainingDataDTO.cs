/// <summary>
/// Training timing; setting duration builds a new UnscaledTimer from the value, and reading it
/// returns that timer's time.
/// </summary>
public class TrainingDataDTO
{
	private UnscaledTimer _duration;

  public int duration
  {
    set
    {
      _duration = new UnscaledTimer(value);
    }
    get
    {
      return _duration.time;
    }
  }
  public int time;
  public SkipTrainingDTO skip;
}
