/// <summary>
/// A gun the player can equip (AccountState.WeaponId); the specs (0..1) are shown as bars.
/// </summary>
public class PlayerWeapon : Weapon {
	public float bulletSpread;
	public float damageSpec;
	public float speedSpec;
	public float knockSpec;
	public WeaponAbility ability;
}
