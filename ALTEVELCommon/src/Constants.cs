/*
 * Shared constant values for the rest of the code: regex patterns for placeholder tokens,
 * defaults, delimiters and cache key format strings, plus nested groups for culture, custom-field
 * and GIS mapping settings. Most members are compile-time consts; the few static readonly fields
 * hold values a const cannot, such as a lock object and DateTime instances.
 */
using System;

namespace ALTEVEL.Common
{
    public static class Constants
    {
        /// <summary>
        /// Matches a token like ${SYS_AUTO:5} and captures the digits in group 1; the dollar sign
        /// and brace are escaped so they match literally, and PatternSysDate below does the same
        /// for word characters.
        /// </summary>
        public const string PatternSysAuto = @"\${SYS_AUTO:(\d+)}";
        public const string PatternSysDate = @"\${SYS_DATE:(\w+)}";
        /// <summary>
        /// Unlike the two patterns above, this is the token as plain text, with no escapes and no
        /// capture group.
        /// </summary>
        public const string PatternSiteNo = @"${SITE_NO}";
        /// <summary>
        /// Composite format that puts the third argument in the middle: string.Format with "A",
        /// "B", "C" gives "A C B".
        /// </summary>
        public const string DefaultUserNameFormat = "{0} {2} {1}";
        public const string DefaultColor = "#000000";
        public const int DefaultAuditLogDays = 90;
        public const int DefaultFailedLoginsAllowedBeforeLockout = 5;
        public const string DefaultAdminName = "Asset Essentials Administrator";
        public const int PMScheduledDaysInAdvance = 365;
        public const int InspectionScheduledDaysInAdvance = 365;
        public const double DiffThresholdDouble = 0.00001;
        public const string TransactionDelimiter = "|";
        public const string UnderlineDelimiter = "_";
        /// <summary>
        /// With "Code" and 2 this gives "Code_2", using the same underscore as UnderlineDelimiter.
        /// </summary>
        public const string FormatCombineWithSubscript = "{0}_{1}";
        /// <summary>
        /// The backslash appears here as a string and below as a char, and '&gt;' appears as a bare
        /// char and as " &gt; " with spaces, so each separator is available where a string or a
        /// char is required.
        /// </summary>
        public const string FolderDelimiter = @"\";
        public const char PathDelimiter = '\\';
        public const char CharPathDelimiter = '>';
        public const string LongPathDelimiter = " > ";
        public const string DefaultSystemFolderName = "System";
        public const string DefaultUploadFolderName = "Uploads";
        public const int TimeToGenerateStart = 8;
        public const string SystemLoginPrefix = "system_";
        public const string LoginForDaemon = "system_daemon";
        public const string FullNameForDaemon = "Daemon Daemon";
        public const int MaxAssetLifeTime = 1000;
        public const string XxxNoAutoGenerateInstruction = "#auto#";
        public const string LicenseCodeForEaGetMail = "YOUR_EAGETMAIL_LICENSE_CODE";
        public const string AutoGenerateNoFlag = "#AUTO#";

        /// <summary>
        /// OIDC issuer key.
        /// </summary>
        public const string OidcIssuerKey = "OidcIssuer";

        /// <summary>
        /// One shared instance for lock statements; because it is static readonly, every caller
        /// that locks on it uses the same monitor.
        /// </summary>
        public static readonly object CurrentUserCacheLock = new object();

        /// <summary>
        /// DateTimeConverter.IsMinDateTime treats this date as empty; DateTime equality ignores
        /// Kind, so a Local or Unspecified 1900-01-01 midnight matches it too.
        /// </summary>
        public static readonly DateTime MinDateTime = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static readonly DateTime DevExpressMinDate = new DateTime(100, 1, 1);

        /// <summary>
        /// Just below decimal.MaxValue (79228162514264337593543950335), by 37593543950335, so it
        /// stays within the decimal range.
        /// </summary>
        public const decimal MaxDecimalValue = 79228162514264300000000000000m;

        /// <summary>
        /// Negative of MaxDecimalValue.
        /// </summary>
        public const decimal MinDecimalValue = -MaxDecimalValue;

        public const int DuplicateEntityErrorCode = -2146232060; //entity duplicatation error code

        /// <summary>
        /// StringExtensions.ToBool lowercases its input and accepts "t", so TrueString reads back
        /// as true and FalseString as false.
        /// </summary>
        public static class Alias
        {
            public const string TrueString = "T";
            public const string FalseString = "F";
        }

        /// <summary>
        /// Key formats are filled with string.Format; ServiceSettings and
        /// ServiceSettingsWithCulture share a prefix, so id 5 gives "…ServiceSettings.5", and id 5
        /// with culture 1 gives "…ServiceSettings.5.1".
        /// </summary>
        public static class Cache
        {
            public const string FieldTitles = "Fenrelor.CacheKey.FieldTitles.{0}";

            public const string FiscalYears = "Fenrelor.CacheKey.FiscalYears.{0}";

            public const string ServiceCultures = "Fenrelor.CacheKey.ServiceCultures.{0}";

            public const string ServiceSettings = "Fenrelor.CacheKey.ServiceSettings.{0}";

            public const string ServiceSettingsWithCulture = "Fenrelor.CacheKey.ServiceSettings.{0}.{1}";

            public const string Cultures = "Fenrelor.CacheKey.Cultures.{0}";

            public const string CultureInfos = "Fenrelor.CacheKey.CultureInfos.{0}";

            public const string CurrentLoginUsers = "Fenrelor.CacheKey.CurrentLoginUsers.{0}";

            public const string ServiceGridSettings = "Fenrelor.CacheKey.SerciceGridSetting.{0}";

            public const string CurrentUserInfoCacheKey = "Fenrelor.CacheKey.CurrentUserInfo.{0}";

            //Host
            public const string IsLicenseValid = "Fenrelor.CacheKey.IsLicenseValid.{0}";

            //localized value
            public const string LocalizedFields = "Fenrelor.CacheKey.LocalizedFields.{0}";

            public const string LocalizedValues = "Fenrelor.CacheKey.LocalizedValues.{0}";

            /// <summary>
            /// This one has no placeholder; CacheUpdatedMessage.Create lowercases the text it
            /// builds, so a key built from these formats loses its capitals there.
            /// </summary>
            public const string CacheUpdatedChannel = "AE.CacheUpdated";
        }

        public static class Culture
        {
            public const byte DefaultCultureId = 1;

            /// <summary>
            /// Same argument order as DefaultUserNameFormat: the third argument goes in the middle.
            /// </summary>
            public const string DefaultCultureNameFormat = "{0} {2} {1}";

            public const string DefaultCultureTargetCode = "en-US";

            public const string OnlySetUICultureTargetCode = "ar-SA";
        }

        public static class CustomField
        {
            public const int CustomFieldCountLimit300 = 300;

            public const int CustomFieldCountLimit50 = 50;

            public const string CustomFieldPrefix = "C";

            public const string CustomFieldExportPrefix = "CF_";

            /// <summary>
            /// "Z" is the ISO 8601 suffix that marks a time as UTC.
            /// </summary>
            public const string UTCDateTimeTag = "Z";

            public const int AvailableToAll = -1;
        }

        public static class Mapping
        {
            public const string EsriFieldTypeGlobalId = "esriFieldTypeGlobalID";

            public const string EsriFieldTypeString = "esriFieldTypeString";

            public const string EsriFieldTypeDate = "esriFieldTypeDate";

            public const string EsriFieldTypeInteger = "esriFieldTypeInteger";

            public const string EsriFieldTypeSmallInteger = "esriFieldTypeSmallInteger";

            public const string EsriFieldTypeSingle = "esriFieldTypeSingle";

            public const string EsriFieldTypeDouble = "esriFieldTypeDouble";

            public const string EsriGeometryPolyline = "esriGeometryPolyline";

            public const string EsriGeometryPolygon = "esriGeometryPolygon";

            public const string EsriGeometryPoint = "esriGeometryPoint";

            /// <summary>
            /// ArcGIS REST query parameter that asks for pretty-printed JSON.
            /// </summary>
            public const string PJson = "f=pjson";

            public const string TokenParameter = "token=";

            public const string FeatureLayer = "Feature Layer";

            public const double SupportedArcServerVersion = 10.3;

            public const string ArcGISMapServiceLayer = "ArcGISMapServiceLayer";

            public const string ArcGISFeatureLayer = "ArcGISFeatureLayer";

            public const string Query = "query";

            /// <summary>
            /// A where clause that is true for every row, so a query using it together with
            /// AllFields returns all features with all attributes.
            /// </summary>
            public const string GeneralQuery = "1=1";

            public const string AllFields = "*";

            /// <summary>
            /// EPSG codes: 4326 is WGS 84 latitude/longitude, and 3857 is Web Mercator.
            /// </summary>
            public const int SpatialReferenceWGS84 = 4326;

            public const int SpatialReferenceWebMercator = 3857;

            public const bool ReturnGeometry = true;

            public const bool ReturnCentroid = true;

            public const bool ReturnExceedsLimit = true;

            public const int MaxAttemptsToRetrieveGisData = 5;

            public const int MaxWorkOrderReturnResultsCount = 1001;

            /// <summary>
            /// ArcGIS REST error codes for an invalid token and a missing token, kept as strings
            /// rather than ints.
            /// </summary>
            public const string InvalidToken = "498";

            public const string TokenRequired = "499";

            public const string DefaultBaseMap = "streets";

            public const string DefaultGeometryServiceUrl = "https://maps.example/arcgis/rest/services/Utilities/Geometry/GeometryServer";

            public const string DefaultMapServiceUrl = "https://maps.example/arcgis/rest/services/Blank/Blank/MapServer";

            public const string DefaultGeocodeServiceUrl = "https://geocode.arcgis.com/arcgis/rest/services/World/GeocodeServer";

            public const string DefaultGeocodeServiceTokenUrl = "https://www.arcgis.com/sharing/rest/generateToken/";
        }
    }
}
