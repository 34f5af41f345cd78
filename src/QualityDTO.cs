/*
 * Quality option pairing a string identifier with a display name.
 */
using UnityEngine;


public class QualityDTO
{
  public string id;
  public string name;
}
