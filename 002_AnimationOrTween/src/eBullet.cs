/// <summary>
/// Bullet slots, cast from the last digit of a bullet object's name.
/// </summary>
public enum eBullet
{
}
