/// <summary>
/// The game's sounds.
/// </summary>
public enum AudioName
{
    /// <summary>
    /// AudioController also uses each name's ToString() as the name of the child object that holds
    /// its AudioSource.
    /// </summary>
    ButtonPress,
    Buy,
    CanNotBuy,
    CarImpact,
    Car_Brake,
    Car_Engine,
    Car_SpeedNormal,
    Car_SpeedUp,
    GetGold,
    OnAccelerateRoad,
    OnDecelerateRoad,
    PassCar,
    UseDriveFog,
    UseHide
}
