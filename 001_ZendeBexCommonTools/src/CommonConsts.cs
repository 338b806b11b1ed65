/*
 * Shared string constants: four property-name keys and a nested default date pattern, day first
 * with a 24-hour clock.
 */
namespace ZendeBex.CommonTools
{
    public static class CommonConsts
    {
        public const string CARRIER_PROPERTY_NAME = "Carrier";
        public const string PAYLOAD_PROPERTY_NAME = "Payload";
        public const string API_PROPERTY_NAME = "API";
        public const string RESPONSE_SUCCESS_CODE_PROPERTY_NAME = "ResponseSuccessCode";

        public static class DateFormats
        {
            public const string DEFAULT_DATE_FORMAT = "dd/MM/yyyy HH:mm:ss";
        }
    }
}
