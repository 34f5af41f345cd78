/*
 * Holds the current treasure box that ChestButton reads each frame; SetChest deserializes it from
 * JS data and Restart empties it.
 */
using UnityEngine;

public class ChestSystem : AGameSystem
{
	public TreasureBoxDTO chest { get; private set; }

	public void SetChest( JS.Data data )
	{
        // A null treasureBox clears the chest.
        if (data == null || data is JS.Null)
        {
            chest = null;
            return;
        }

		chest = JS.Serialization.Deserialize<TreasureBoxDTO>(data);
	}

	public override void Restart()
	{
		chest = null;
	}
}
