namespace OilLabData
{
    enum bmap
    {
        DB = 0,
        /// <summary>
        /// Each level from AREA to SAMPLE spans six image indexes: AREA 1, EQUIPMENT 7, SAMPLE 19,
        /// YEAR 25.
        /// </summary>
        AREA = (DB + 1),
        EQUIPMENT = (AREA + (0 + 6)),
        POINT = (EQUIPMENT + (0 + 6)),
        SAMPLE = (POINT + (0 + 6)),
        YEAR = (SAMPLE + (0 + 6)),
        MONTH = (YEAR + (0 + 1)),
        DAY = (MONTH + (0 + 1)),
        BATCH = (DAY + (0 + 1))
    }
}
