/// <summary>
/// Gives a living player one spell piece, counts it for missions and marks the spell-piece tutorial
/// done.
/// </summary>
public class SpellPickup : Pickup
{
	protected override bool TryGive(vp_FPPlayerEventHandler player)
	{
		if (player.Dead.Active)
			return false;

		player.SpellPieces.Set(player.SpellPieces.Get() + 1);
		MissionManager.NotifySpellPickup();
		Tutorials.SpellPieceTutorialDone();
		return true;
	}
}
