/// <summary>
/// Plain data holder for one car: health plus H_damage, H_health, H_weight, warnigRange and
/// speedUpAmounts, set directly or by a constructor that copies each argument into the field of the
/// same name.
/// </summary>
public class CarProperty
{
    public float health;
    public int H_damage;
    public int H_health;
    public float H_weight;
    public float warnigRange;
    public int speedUpAmounts;

    public CarProperty()
    {
    }

    /// <summary>
    /// Leaves warnigRange and speedUpAmounts at 0.
    /// </summary>
    public CarProperty(float _health, int _H_damage, int _H_health, float _H_weight)
    {
        this.health = _health;
        this.H_damage = _H_damage;
        this.H_health = _H_health;
        this.H_weight = _H_weight;
    }

    public CarProperty(float _health, int _H_damage, int _H_health, float _H_weight, float _warnigRange, int _speedUpAmounts)
    {
        this.health = _health;
        this.H_damage = _H_damage;
        this.H_health = _H_health;
        this.H_weight = _H_weight;
        this.warnigRange = _warnigRange;
        this.speedUpAmounts = _speedUpAmounts;
    }
}
