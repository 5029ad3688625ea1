/// <summary>
/// GameControl draws an effect as (ShapeType)Random.Range(5, 9), so the four E_ values stay 5 to 8.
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
