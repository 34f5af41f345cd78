/*
 * Rating contexts decide whether to show a prompt. ShouldShow first requires the profile level to
 * reach minLevel and then asks the subclass's ShouldShowInner. Tournament passes only for first
 * place. LevelUp and RecordFish take minLevel from the mobile API model, and RecordFish also needs
 * one of three record flags. Tournament and Goldpack keep minLevel at 0 unless the public field is
 * set.
 */
namespace Fish.Rating {
  public class Context{
    public int minLevel;

    internal bool ShouldShow(){
      return @_.Model.Profile.level >= minLevel
        && ShouldShowInner();
    }

    internal virtual bool ShouldShowInner(){
      return true;
    }

    public override string ToString(){
      // The arguments are swapped in the format, so the type name prints first, e.g.
      // "Fish.Rating.Context+Tournament: [ 5 ]".
      return string.Format("{1}: [ {0} ]", minLevel, GetType());
    }

    public class Tournament : Context{
      int Place;
      public Tournament(int place){
        Place = place;
      }

      internal override bool ShouldShowInner(){
        return Place == 1;
      }
    }

    public class Goldpack : Context{
    }

    public class LevelUp : Context{
      public LevelUp(){
        minLevel = @_.Model.MobileApi.minLevelOnLevelUp;
      }
    }

    /// appears right after recordFish jackpot screen closes
  	public class RecordFish : Context {
      public readonly CaughtFishDTO Fish;
      public RecordFish(CaughtFishDTO fish){
  			this.Fish = fish;
        minLevel = @_.Model.MobileApi.minLevelOnRecordFish;
  		}

      internal override bool ShouldShowInner(){
        return Fish.isFishTypePlayerRecord
          || Fish.isFishTypeWorldRecord
          || Fish.isFishWeightPlayerRecord;
      }
  	}
  }
}
