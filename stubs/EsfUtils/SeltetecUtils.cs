// Stand-in for the vendor's EsfUtils library (SeltetecUtils.SunriseCalculation), which no package registry serves.
using System;

namespace EsfUtils
{
    public static class SeltetecUtils
    {
        /// <summary>
        /// Sunrise and sunset for a day and a place (NOAA solar calculator, zenith 90.833 degrees).
        /// </summary>
        public class SunriseCalculation
        {
            /// <summary>
            /// Sunrise and sunset of the calendar day of <paramref name="date"/> at latitude/longitude in degrees
            /// (north and east positive), in local time when <paramref name="localTime"/> is set, else in UTC.
            /// Returns false (and leaves the times unchanged) when the sun does not rise or set that day.
            /// </summary>
            public bool CalcSunriseSunsetTimes(DateTime date, double latitude, double longitude, bool localTime, ref DateTime sunrise, ref DateTime sunset)
            {
                double julianDay = date.Date.ToOADate() + 2415018.5;
                double rise = CalcUtcMinutes(true, julianDay, latitude, longitude);
                double set = CalcUtcMinutes(false, julianDay, latitude, longitude);
                if (double.IsNaN(rise) || double.IsNaN(set))
                {
                    return false;
                }
                DateTime midnight = DateTime.SpecifyKind(date.Date, DateTimeKind.Utc);
                sunrise = midnight.AddMinutes(rise);
                sunset = midnight.AddMinutes(set);
                if (localTime)
                {
                    sunrise = sunrise.ToLocalTime();
                    sunset = sunset.ToLocalTime();
                }
                return true;
            }

            // minutes after 0:00 UTC of the day; computed at noon, then again at the time found
            private static double CalcUtcMinutes(bool rise, double julianDay, double latitude, double longitude)
            {
                double minutes = CalcUtcMinutesAt(rise, julianDay + 0.5, latitude, longitude);
                return CalcUtcMinutesAt(rise, julianDay + minutes / 1440.0, latitude, longitude);
            }

            private static double CalcUtcMinutesAt(bool rise, double julianDay, double latitude, double longitude)
            {
                double t = (julianDay - 2451545.0) / 36525.0;
                double meanLong = (280.46646 + t * (36000.76983 + 0.0003032 * t)) % 360.0;
                double anomaly = Rad(357.52911 + t * (35999.05029 - 0.0001537 * t));
                double eccentricity = 0.016708634 - t * (0.000042037 + 0.0000001267 * t);
                double center = Math.Sin(anomaly) * (1.914602 - t * (0.004817 + 0.000014 * t))
                    + Math.Sin(2 * anomaly) * (0.019993 - 0.000101 * t) + Math.Sin(3 * anomaly) * 0.000289;
                double omega = Rad(125.04 - 1934.136 * t);
                double apparentLong = Rad(meanLong + center - 0.00569 - 0.00478 * Math.Sin(omega));
                double obliquity = Rad(23.0 + (26.0 + (21.448 - t * (46.815 + t * (0.00059 - t * 0.001813))) / 60.0) / 60.0
                    + 0.00256 * Math.Cos(omega));
                double declination = Math.Asin(Math.Sin(obliquity) * Math.Sin(apparentLong));

                double y = Math.Pow(Math.Tan(obliquity / 2), 2);
                double l0 = Rad(meanLong);
                double equationOfTime = 4 * Deg(y * Math.Sin(2 * l0) - 2 * eccentricity * Math.Sin(anomaly)
                    + 4 * eccentricity * y * Math.Sin(anomaly) * Math.Cos(2 * l0)
                    - 0.5 * y * y * Math.Sin(4 * l0) - 1.25 * eccentricity * eccentricity * Math.Sin(2 * anomaly));

                double lat = Rad(latitude);
                double cosHourAngle = Math.Cos(Rad(90.833)) / (Math.Cos(lat) * Math.Cos(declination)) - Math.Tan(lat) * Math.Tan(declination);
                if (cosHourAngle < -1 || cosHourAngle > 1)
                {
                    return double.NaN;
                }
                double hourAngle = Deg(Math.Acos(cosHourAngle));
                return 720 - 4 * (longitude + (rise ? hourAngle : -hourAngle)) - equationOfTime;
            }

            private static double Rad(double degrees)
            {
                return degrees * Math.PI / 180.0;
            }

            private static double Deg(double radians)
            {
                return radians * 180.0 / Math.PI;
            }
        }
    }
}
