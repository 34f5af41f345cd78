/*
 * Holds a map from CustomStoriesEnum keys to strings, filled through IDictDAO, which reports the
 * key enum and value type and then stores each field.
 */
using System;
using System.Collections.Generic;


public class CustomStoriesUrlsDTO : IDictDAO
{
  private Dictionary<CustomStoriesEnum, string> imagesUrls = new Dictionary<CustomStoriesEnum, string>();

  public Dictionary<CustomStoriesEnum, string> get()
  {
    return imagesUrls;
  }

  System.Type IDictDAO.getDictFieldNames()
  {
    return typeof(CustomStoriesEnum);
  }
  System.Type IDictDAO.getDictValueType()
  {
    return typeof(string);
  }
  void IDictDAO.setField(System.Enum fieldName, object value)
  {
    // A value that is not a string is stored as null, and a repeated key overwrites the earlier
    // value.
    imagesUrls[(CustomStoriesEnum)fieldName] = value as string;
  }
}
