using UnityEngine;

public class ChestSystem : AGameSystem
{
	public TreasureBoxDTO chest { get; private set; }

	public void SetChest( JS.Data data )
	{
        // Null data leaves the previous chest in place; only Restart clears it.
        if (data == null || data is JS.Null)
            return;

		chest = JS.Serialization.Deserialize<TreasureBoxDTO>(data);
	}

	public override void Restart()
	{
		chest = null;
	}
}
