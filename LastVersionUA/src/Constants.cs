/*
 * Upper limits for device name input length (32) and device password input length (8), as
 * compile-time constants.
 */
namespace LastVersionUA
{
    public static class Constants
    {
        public static class Validation
        {
            public const int DEVICE_NAME_MAX_INPUT_LENGTH = 32;
            public const int DEVICE_PASSWORD_MAX_INPUT_LENGTH = 8;
        }
    }
}
