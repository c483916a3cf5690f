namespace Hydraulic_Empire
{
    /// <summary>
    /// Values of CityScreen.cityState.
    /// </summary>
    public enum CityStates
    {
        CityMenu = 1,
        Factory = 2,
        TalentTree = 3,
    }
}
