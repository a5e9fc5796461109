namespace TMFormatUnits
{
    /// <summary>   The linear units of a design. </summary>
    public enum LinearType
    {
        Meters,
        InternationalFeet,
        USSurveyFeet
    }
}
