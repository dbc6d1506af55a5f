/// <summary>
/// Pooled firework; Control fills its pool from existTime, but nothing fires it yet.
/// </summary>
public class FireworkBullet : Bullet
{
}
