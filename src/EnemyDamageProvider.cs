/*
 * Inspector data only: the damage type, the amount inflicted (default 0.05) and the impact audio
 * for an enemy.
 */
using UnityEngine;

public class EnemyDamageProvider : MonoBehaviour
{
	public DamageType DamageType;
	public float DamageInflicted = 0.05f;
	public AudioCollection ImpactAudio;
}
