/// <summary>
/// Three enemy categories with fixed integer values zero to two.
/// </summary>
public enum Enemy_Type
{
    melee = 0,
    shooting = 1,
    flying = 2,
}
