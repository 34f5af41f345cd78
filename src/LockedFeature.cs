/// <summary>
/// Lock state for one feature: a required level and a visibility string. A null or empty string
/// counts as visible and enabled; disabled_hidden hides it; only the two enabled values enable it.
/// OnLevelUp sets enabled_visible once the given level reaches the required one.
/// </summary>
public struct LockedFeature
{
  public const string DISABLED_VISIBLE = "disabled_visible";
  public const string DISABLED_HIDDEN = "disabled_hidden";
  public const string ENABLED_VISIBLE = "enabled_visible";
  public const string ENABLED_STANDBY = "enabled_standby";

  public int level;
  public string visible;

  public bool isVisible
  {
    get
    {
      return string.IsNullOrEmpty(visible) ? true: visible != DISABLED_HIDDEN;
    }
  }

  public bool isEnabled
  {
    get
    {
      return string.IsNullOrEmpty(visible) ? true : visible == ENABLED_VISIBLE || visible == ENABLED_STANDBY;
    }
  }

  public void OnLevelUp(int level)
  {
    if(level >= this.level)
    {
      visible = ENABLED_VISIBLE;
    }

  }
}
