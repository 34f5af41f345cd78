/// <summary>
/// Groups the lock states for the duels icon and the club enter-or-create tab.
/// </summary>
public class LockedFeaturesDTO
{

  public IconsDTO icons;
  public TabsDTO tabs;

  public class TabsDTO
  {
    public LockedFeature tabs_club_enter_create;
  }

  public class IconsDTO
  {
    public LockedFeature icons_duels;
  }
}
