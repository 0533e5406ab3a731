/*
 * Base for collectables: touching the trigger lets the subclass try to give itself to the player.
 * On success it shows GiveMessage and is detached from its tile and recycled.
 */
using UnityEngine;

public abstract class Pickup : UFPSBehaviour
{
	protected string GiveMessage;

	private InfiniteTile tile;

	public override void OnEnable()
	{
		base.OnEnable();
		Process();
	}

	protected abstract bool TryGive(vp_FPPlayerEventHandler player);

	protected virtual void Process()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		vp_FPPlayerEventHandler player = other.GetComponentInParent<vp_FPPlayerEventHandler>();
		// A refused pickup stays in place for a later touch.
		if (player == null || !TryGive(player))
			return;

		if (!string.IsNullOrEmpty(GiveMessage))
			player.HUDText.Send(GiveMessage);
		Remove();
	}

	public void SetTile(InfiniteTile tile)
	{
		this.tile = tile;
	}

	public void Remove()
	{
		if (tile != null)
			tile.RemovePickup(this);
		tile = null;
		this.Recycle();
	}
}
