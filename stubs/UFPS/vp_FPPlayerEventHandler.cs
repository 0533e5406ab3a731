// Replacement for UFPS: the player's event handler, declaring every event the game uses.
using UnityEngine;

public class vp_FPPlayerEventHandler : vp_EventHandler
{
	public vp_Value<bool> AllowGameplayInput;
	public vp_Value<bool> Pause;
	public vp_Value<int> SpellPieces;
	public vp_Value<float> AttackProgress;
	public vp_Value<bool> CanInteract;
	public vp_Value<int> Blooddrops;
	public vp_Value<float> Distance;
	public vp_Value<string> CrosshairSprite;
	public vp_Value<Texture> Crosshair;
	public vp_Value<int> CurrentWeaponIndex;
	public vp_Value<int> CurrentWeaponAmmoCount;
	public vp_Value<int> CurrentWeaponMaxAmmoCount;
	public vp_Value<bool> CurrentWeaponWielded;
	public vp_Value<Vector3> Position;
	public vp_Value<Vector3> Rotation;

	public vp_Message<float> HUDDamage;
	public vp_Message<string> HUDText;
	public vp_Message<float> BombShake;
	public vp_Message<float> HeadImpact;
	public vp_Message<float> GroundStomp;
	public vp_Message Stop;
	public vp_Message<GameFriend> ActivateScheduledFriend;
	public vp_Message DeactivateScheduledFriend;

	public vp_Activity Dead;
	public vp_Activity Countdown;
	public vp_Activity Attack;
	public vp_Activity<int> SetWeapon;
	public vp_Activity Run;
	public vp_Activity Jump;
}
