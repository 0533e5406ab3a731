/*
 * Filters damage and death for the first-person player before passing them to the base damage
 * handler, and reports results to the HUD through the event handler on the same object. That event
 * handler is fetched lazily and cached, registered on enable and unregistered on disable. The
 * Player component is also cached on enable and read in Damage. Damage is dropped unless the game
 * loop is Started, the component is enabled, the player is neither invincible nor dead, and the
 * object is active. Die blocks input and shows a death message after the base death runs.
 */
using UnityEngine;

[RequireComponent( typeof( vp_FPPlayerEventHandler ) )]
public class vp_FPPlayerDamageHandler : vp_PlayerDamageHandler
{
    private Player player;
    protected vp_FPPlayerEventHandler FPPlayer
    {
        get
        {
            if( m_FPPlayer == null )
            {
                m_FPPlayer = GetComponent<vp_FPPlayerEventHandler>();
            }

            return m_FPPlayer;
        }
    }
    private vp_FPPlayerEventHandler m_FPPlayer;

    protected override void OnEnable()
    {
        if( FPPlayer != null )
        {
            FPPlayer.Register( this );
        }

        player = GetComponent<Player>();
    }

    protected override void OnDisable()
    {
        if( FPPlayer != null )
        {
            FPPlayer.Unregister( this );
        }
    }

    protected virtual void Update()
    {
        // While dead, a time scale below normal is faded back toward 1 each frame.
        if( FPPlayer.Dead.Active && Time.timeScale < 1.0f )
        {
            vp_TimeUtility.FadeTimeScale( 1.0f, 0.05f );
        }
    }

    public override void Damage( float damage, DamageType damageType )
    {
        if ( GameLoop.CurrentState != GameState.Started )
        {
            return;
        }

        if ( enabled == false )
        {
            return;
        }

        if ( player.Invincible )
        {
            return;
        }

        if ( FPPlayer.Dead.Active == true )
        {
            return;
        }

        if ( vp_Utility.IsActive( gameObject ) == false )
        {
            return;
        }
        // The mission manager receives the damage truncated to an int, so 12.7 becomes 12, while
        // the base handler gets the full float.
        MissionManager.NotifyDamage((int)damage);
        base.Damage( damage, damageType );

        FPPlayer.HUDDamage.Send( damage );
    }

    public override void Die()
    {
        if ( GameLoop.CurrentState != GameState.Started )
        {
            return;
        }

        // The base death runs before the enabled and active checks, so a disabled or inactive
        // player still dies but gets no input lock or message.
        base.Die();

        if ( enabled == false )
        {
            return;
        }

        if ( vp_Utility.IsActive( gameObject ) == false )
        {
            return;
        }

        FPPlayer.AllowGameplayInput.Set( false );

        string text = null;
        // DeathDamageType picks the translated message key; any unlisted type falls back to the
        // trauma message and logs an error.
        switch ( DeathDamageType )
        {
            case DamageType.Deadite:
                text = Translate.Text( "General/DEATH_BY_DEADITE", 1, false );
                break;
            case DamageType.Hands:
                text = Translate.Text( "General/DEATH_BY_HANDS", 1, false );
                break;
            case DamageType.Trauma:
                text = Translate.Text( "General/DEATH_BY_TRAUMA", 1, false );
                break;
            case DamageType.Tree:
                text = Translate.Text( "General/DEATH_BY_TREE", 1, false );
                break;
            case DamageType.Vine:
                text = Translate.Text( "General/DEATH_BY_VINE", 1, false );
                break;
            case DamageType.Witch:
                text = Translate.Text( "General/DEATH_BY_WITCH", 1, false );
                break;
            default:
                text = Translate.Text( "General/DEATH_BY_TRAUMA", 1, false );
                Debug.LogError( "Killed by unknown cause" );
                break;
        }
        FPPlayer.HUDText.Send( text );
    }

    protected override void Reset()
    {
        base.Reset();

        // In edit mode the HUD is not touched; during play a zero damage value is sent.
        if ( Application.isPlaying == false )
        {
            return;
        }

        FPPlayer.HUDDamage.Send( 0f );
    }
}
