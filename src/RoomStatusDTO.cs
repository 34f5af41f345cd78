/*
 * Room status message: a status string and a cleanup flag.
 */
using UnityEngine;

public class RoomStatusDTO
{
	public string status;

	public bool cleanup;
}
