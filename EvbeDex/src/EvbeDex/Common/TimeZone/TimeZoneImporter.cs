using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace EvbeDex.Common.TimeZone
{
    /// <summary>
    /// Builds the list of time zones users choose from and finds a zone by its stored index.
    /// The list is the set of Windows time zones with their Windows index values; each is
    /// bound to the system's time zone of the same Windows id, or, where the system knows
    /// zones by IANA name (Mono on Linux), of the matching IANA name. A zone the system knows
    /// under neither name keeps the fixed offset of its display name.
    /// </summary>
    public static class TimeZoneImporter
    {
        // Index; Windows id; IANA id; display name.
        private static readonly string[] Defaults =
        {
            "0;Dateline Standard Time;Etc/GMT+12;(GMT-12:00) International Date Line West",
            "1;UTC-11;Pacific/Pago_Pago;(GMT-11:00) Midway Island, Samoa",
            "2;Hawaiian Standard Time;Pacific/Honolulu;(GMT-10:00) Hawaii",
            "3;Alaskan Standard Time;America/Anchorage;(GMT-09:00) Alaska",
            "4;Pacific Standard Time;America/Los_Angeles;(GMT-08:00) Pacific Time (US and Canada); Tijuana",
            "10;Mountain Standard Time;America/Denver;(GMT-07:00) Mountain Time (US and Canada)",
            "13;Mountain Standard Time (Mexico);America/Chihuahua;(GMT-07:00) Chihuahua, La Paz, Mazatlan",
            "15;US Mountain Standard Time;America/Phoenix;(GMT-07:00) Arizona",
            "20;Central Standard Time;America/Chicago;(GMT-06:00) Central Time (US and Canada)",
            "25;Canada Central Standard Time;America/Regina;(GMT-06:00) Saskatchewan",
            "30;Central Standard Time (Mexico);America/Mexico_City;(GMT-06:00) Guadalajara, Mexico City, Monterrey",
            "33;Central America Standard Time;America/Guatemala;(GMT-06:00) Central America",
            "35;Eastern Standard Time;America/New_York;(GMT-05:00) Eastern Time (US and Canada)",
            "40;US Eastern Standard Time;America/Indiana/Indianapolis;(GMT-05:00) Indiana (East)",
            "45;SA Pacific Standard Time;America/Bogota;(GMT-05:00) Bogota, Lima, Quito",
            "50;Atlantic Standard Time;America/Halifax;(GMT-04:00) Atlantic Time (Canada)",
            "55;SA Western Standard Time;America/La_Paz;(GMT-04:00) Caracas, La Paz",
            "56;Pacific SA Standard Time;America/Santiago;(GMT-04:00) Santiago",
            "60;Newfoundland Standard Time;America/St_Johns;(GMT-03:30) Newfoundland",
            "65;E. South America Standard Time;America/Sao_Paulo;(GMT-03:00) Brasilia",
            "70;Argentina Standard Time;America/Argentina/Buenos_Aires;(GMT-03:00) Buenos Aires, Georgetown",
            "73;Greenland Standard Time;America/Godthab;(GMT-03:00) Greenland",
            "75;UTC-02;Atlantic/South_Georgia;(GMT-02:00) Mid-Atlantic",
            "80;Azores Standard Time;Atlantic/Azores;(GMT-01:00) Azores",
            "83;Cape Verde Standard Time;Atlantic/Cape_Verde;(GMT-01:00) Cape Verde Islands",
            "85;GMT Standard Time;Europe/London;(GMT) Greenwich Mean Time: Dublin, Edinburgh, Lisbon, London",
            "90;Greenwich Standard Time;Atlantic/Reykjavik;(GMT) Casablanca, Monrovia, Reykjavik",
            "95;Central Europe Standard Time;Europe/Budapest;(GMT+01:00) Belgrade, Bratislava, Budapest, Ljubljana, Prague",
            "100;Central European Standard Time;Europe/Warsaw;(GMT+01:00) Sarajevo, Skopje, Warsaw, Zagreb",
            "105;Romance Standard Time;Europe/Paris;(GMT+01:00) Brussels, Copenhagen, Madrid, Paris",
            "110;W. Europe Standard Time;Europe/Berlin;(GMT+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "113;W. Central Africa Standard Time;Africa/Lagos;(GMT+01:00) West Central Africa",
            "115;E. Europe Standard Time;Europe/Chisinau;(GMT+02:00) Chisinau",
            "120;Egypt Standard Time;Africa/Cairo;(GMT+02:00) Cairo",
            "125;FLE Standard Time;Europe/Helsinki;(GMT+02:00) Helsinki, Kiev, Riga, Sofia, Tallinn, Vilnius",
            "130;GTB Standard Time;Europe/Athens;(GMT+02:00) Athens, Bucharest",
            "135;Israel Standard Time;Asia/Jerusalem;(GMT+02:00) Jerusalem",
            "140;South Africa Standard Time;Africa/Johannesburg;(GMT+02:00) Harare, Pretoria",
            "145;Russian Standard Time;Europe/Moscow;(GMT+03:00) Moscow, St. Petersburg, Volgograd",
            "150;Arab Standard Time;Asia/Riyadh;(GMT+03:00) Kuwait, Riyadh",
            "155;E. Africa Standard Time;Africa/Nairobi;(GMT+03:00) Nairobi",
            "158;Arabic Standard Time;Asia/Baghdad;(GMT+03:00) Baghdad",
            "160;Iran Standard Time;Asia/Tehran;(GMT+03:30) Tehran",
            "165;Arabian Standard Time;Asia/Dubai;(GMT+04:00) Abu Dhabi, Muscat",
            "170;Caucasus Standard Time;Asia/Yerevan;(GMT+04:00) Baku, Tbilisi, Yerevan",
            "175;Afghanistan Standard Time;Asia/Kabul;(GMT+04:30) Kabul",
            "180;Ekaterinburg Standard Time;Asia/Yekaterinburg;(GMT+05:00) Ekaterinburg",
            "185;Pakistan Standard Time;Asia/Karachi;(GMT+05:00) Islamabad, Karachi, Tashkent",
            "190;India Standard Time;Asia/Kolkata;(GMT+05:30) Chennai, Kolkata, Mumbai, New Delhi",
            "193;Nepal Standard Time;Asia/Kathmandu;(GMT+05:45) Kathmandu",
            "195;Bangladesh Standard Time;Asia/Dhaka;(GMT+06:00) Astana, Dhaka",
            "200;Sri Lanka Standard Time;Asia/Colombo;(GMT+05:30) Sri Jayawardenepura",
            "201;N. Central Asia Standard Time;Asia/Novosibirsk;(GMT+07:00) Novosibirsk",
            "203;Myanmar Standard Time;Asia/Yangon;(GMT+06:30) Yangon (Rangoon)",
            "205;SE Asia Standard Time;Asia/Bangkok;(GMT+07:00) Bangkok, Hanoi, Jakarta",
            "207;North Asia Standard Time;Asia/Krasnoyarsk;(GMT+07:00) Krasnoyarsk",
            "210;China Standard Time;Asia/Shanghai;(GMT+08:00) Beijing, Chongqing, Hong Kong, Urumqi",
            "215;Singapore Standard Time;Asia/Singapore;(GMT+08:00) Kuala Lumpur, Singapore",
            "220;Taipei Standard Time;Asia/Taipei;(GMT+08:00) Taipei",
            "225;W. Australia Standard Time;Australia/Perth;(GMT+08:00) Perth",
            "227;North Asia East Standard Time;Asia/Irkutsk;(GMT+08:00) Irkutsk",
            "230;Korea Standard Time;Asia/Seoul;(GMT+09:00) Seoul",
            "235;Tokyo Standard Time;Asia/Tokyo;(GMT+09:00) Osaka, Sapporo, Tokyo",
            "240;Yakutsk Standard Time;Asia/Yakutsk;(GMT+09:00) Yakutsk",
            "245;AUS Central Standard Time;Australia/Darwin;(GMT+09:30) Darwin",
            "250;Cen. Australia Standard Time;Australia/Adelaide;(GMT+09:30) Adelaide",
            "255;AUS Eastern Standard Time;Australia/Sydney;(GMT+10:00) Canberra, Melbourne, Sydney",
            "260;E. Australia Standard Time;Australia/Brisbane;(GMT+10:00) Brisbane",
            "265;Tasmania Standard Time;Australia/Hobart;(GMT+10:00) Hobart",
            "270;Vladivostok Standard Time;Asia/Vladivostok;(GMT+10:00) Vladivostok",
            "275;West Pacific Standard Time;Pacific/Port_Moresby;(GMT+10:00) Guam, Port Moresby",
            "280;Central Pacific Standard Time;Pacific/Guadalcanal;(GMT+11:00) Solomon Islands, New Caledonia",
            "285;Fiji Standard Time;Pacific/Fiji;(GMT+12:00) Fiji",
            "290;New Zealand Standard Time;Pacific/Auckland;(GMT+12:00) Auckland, Wellington",
            "300;Tonga Standard Time;Pacific/Tongatapu;(GMT+13:00) Nuku'alofa",
        };

        /// <summary>
        /// The index of the zone the others fall back on: (GMT) Greenwich Mean Time.
        /// </summary>
        private const int UtcIndex = 85;

        private static readonly object locker = new object();
        private static List<TimeZoneInfo> zones;

        /// <summary>
        /// All zones, ordered as listed for users: from the westernmost offset eastwards.
        /// </summary>
        public static List<TimeZoneInfo> ImportDefaults()
        {
            return new List<TimeZoneInfo>(Zones);
        }

        /// <summary>
        /// The zone stored under index. An index that names no zone gives the server's own zone
        /// when fallBackToServerZone is set, and Greenwich Mean Time otherwise, so the result
        /// is never null.
        /// </summary>
        public static TimeZoneInfo GetValidTimeZone(int index, bool fallBackToServerZone)
        {
            TimeZoneInfo zone = Zones.FirstOrDefault(z => z.Index == index);
            if (zone != null)
                return zone;
            return fallBackToServerZone ? GetCurrentTimeZone() : Zones.First(z => z.Index == UtcIndex);
        }

        /// <summary>
        /// The zone of the list that the server's clock runs in: the one bound to the same
        /// system zone, else the first whose rules are the same, else the first with the same
        /// offset from UTC, else Greenwich Mean Time.
        /// </summary>
        public static TimeZoneInfo GetCurrentTimeZone()
        {
            System.TimeZoneInfo local = System.TimeZoneInfo.Local;
            List<TimeZoneInfo> all = Zones;
            TimeZoneInfo zone = all.FirstOrDefault(z => string.Equals(z.Id, local.Id, StringComparison.OrdinalIgnoreCase));
            if (zone == null)
                zone = all.FirstOrDefault(z => FindSystemZone(z.Id) is System.TimeZoneInfo s && s.HasSameRules(local));
            if (zone == null)
                zone = all.FirstOrDefault(z => FindSystemZone(z.Id) is System.TimeZoneInfo s && s.BaseUtcOffset == local.BaseUtcOffset);
            return zone ?? all.First(z => z.Index == UtcIndex);
        }

        private static List<TimeZoneInfo> Zones
        {
            get
            {
                lock (locker)
                {
                    if (zones == null)
                        zones = Defaults.Select(Import).OrderBy(z => OffsetOf(z.DisplayName)).ThenBy(z => z.Index).ToList();
                    return zones;
                }
            }
        }

        private static TimeZoneInfo Import(string line)
        {
            string[] parts = line.Split(new[] { ';' }, 4);
            int index = int.Parse(parts[0], CultureInfo.InvariantCulture);
            string displayName = parts[3];
            System.TimeZoneInfo zone = FindSystemZone(parts[1]) ?? FindSystemZone(parts[2])
                ?? System.TimeZoneInfo.CreateCustomTimeZone(parts[1], OffsetOf(displayName), displayName, parts[1]);
            return new TimeZoneInfo(index, displayName, zone);
        }

        private static System.TimeZoneInfo FindSystemZone(string id)
        {
            try
            {
                return System.TimeZoneInfo.FindSystemTimeZoneById(id);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The offset a display name starts with: "(GMT-03:30) ..." gives -3:30, "(GMT) ..." zero.
        /// </summary>
        private static TimeSpan OffsetOf(string displayName)
        {
            if (displayName.Length < 11 || displayName[4] != '+' && displayName[4] != '-')
                return TimeSpan.Zero;
            var offset = new TimeSpan(int.Parse(displayName.Substring(5, 2), CultureInfo.InvariantCulture),
                int.Parse(displayName.Substring(8, 2), CultureInfo.InvariantCulture), 0);
            return displayName[4] == '-' ? offset.Negate() : offset;
        }
    }
}
