/// <summary>
/// Plain data holder for one weapon's numbers, set field by field or by the eight-argument
/// constructor, which copies each argument into the field of the same name.
/// </summary>
public class WeaponProperty
{
    public int amounts;
    public float magazineSize;
    public float damage;
    public float damgeRadius;
    public float attackRange;
    public float rate;
    public float accuracy;
    public float controlTime;

    /// <summary>
    /// Leaves every field at 0.
    /// </summary>
    public WeaponProperty()
    {
    }

    public WeaponProperty(int _amounts, float _magazineSize, float _damage, float _damgeRadius, float _attackRange, float _rate, float _accuracy, float _controlTime)
    {
        this.amounts = _amounts;
        this.magazineSize = _magazineSize;
        this.damage = _damage;
        this.damgeRadius = _damgeRadius;
        this.attackRange = _attackRange;
        this.rate = _rate;
        this.accuracy = _accuracy;
        this.controlTime = _controlTime;
    }
}
