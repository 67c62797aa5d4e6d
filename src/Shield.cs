/*
 * The big, armoured, slower minion; the spike bounces off it (Weapon.killEnemy).
 */
using UnityEngine;

public class Shield : Minion {

	protected override void Awake () {
		base.Awake();

		currentType = EnemyType.Shield;
		maxVelocity = 4.0f;
	}
}
