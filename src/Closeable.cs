/*
 * Base behaviour with an empty virtual onClose hook that subclasses can override.
 */
using UnityEngine;

public class Closeable : MonoBehaviour
{
  public virtual void onClose() {}
}
