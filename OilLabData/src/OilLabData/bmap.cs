/*
 * Assigns each level a starting index; AREA, EQUIPMENT, POINT and SAMPLE each span six consecutive
 * values.
 */
namespace OilLabData
{
    enum bmap
    {
        DB = 0,
        AREA = (DB + 1),
        /// <summary>
        /// Values work out to AREA 1, EQUIPMENT 7, POINT 13, SAMPLE 19, YEAR 25, BATCH 28.
        /// </summary>
        EQUIPMENT = (AREA + 6),
        POINT = (EQUIPMENT + 6),
        SAMPLE = (POINT + 6),
        YEAR = (SAMPLE + 6),
        MONTH = (YEAR + 1),
        DAY = (MONTH + 1),
        BATCH = (DAY + 1)
    }
}
