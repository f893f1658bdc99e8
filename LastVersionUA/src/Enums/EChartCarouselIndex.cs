/*
 * Chart kinds whose values, 3 to 6, serve as carousel indexes.
 */
namespace LastVersionUA.Enums
{
    public enum EChartCarouselIndex
    {
        RoomTemperature = 3,
        Humidity = 4,
        CarbonDioxide = 5,
        VolatileOrganicCompounds = 6
    }
}
