namespace GaltaRia
{
  public class VersionInfo
  {
    public const int MAJOR = 2;

    public const int MINOR = 3;

    public const int BUILT = 4;

    public const int REVISION = 6;

    /// <summary>
    /// A separate literal, not built from MAJOR to REVISION, so edit it together with them to keep
    /// them matching.
    /// </summary>
    public const string VERSION_STRING = "2.3.4.6";

    public const string VERSION_OUTPUT_STRING = "2.3.4.6";

    public const string COMPANY_STRING = @"Welletra GmbH";

    public const string COPYRIGHT_STRING = @"© Welletra GmbH 2018";

    public const string BASE_PRODUCT_NAME = @"Facility-Pilot VisServer";
  }
}
