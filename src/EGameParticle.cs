/// <summary>
/// Particle kinds that callers pass to GamePageManager.PlayParticle.
/// </summary>
public enum EGameParticle
{
    LEVELFINISH,
    QUANPING,
    QUANPINGSMALL,
    TOGETHER
}
