/*
 * Badge data whose place is meant to be set once, plus a parameters object holding an achievement
 * name.
 */
using UnityEngine;
using System.Xml.Serialization;

public class BadgeDTO : Showable
{

  private int _place = 0;

  public int place
  {
    get
    {
      return _place;
    }
    set
    {
      // Zero means unset, so the first assignment never logs; for example, setting 3 and then 5
      // logs an error but still stores 5.
      if (_place != 0 && _place != value)
      {
        Debug.LogError("You are trying to set different place than is in badge");
      }
      _place = value;
    }
  }


  public class ParamsDTO
  {
    public string ACHIEVEMENT_NAME;
  }
  public ParamsDTO @params;
}
