/// <summary>
/// GameControl draws an effect from E_SuperBall to E_FlashBar, so the four E_ values stay together.
/// </summary>
public enum ShapeType
{
    Normal,
    Ball,
    Star,
    BigStar,
    Bar,
    E_SuperBall,
    E_FastCanon,
    E_SlowMotion,
    E_FlashBar
}
