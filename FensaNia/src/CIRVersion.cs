/*
 * Holds version and branding constants; SysVersion joins the major and minor parts into 8.0.010,
 * and as consts these values are copied into calling code at build time.
 */
namespace FensaNia
{
    public static class CIRVersion
    {
        public const string MajorVersion = "8.0";
        public const string MinorVersion = "010";
        public const string SysVersion = MajorVersion + "." + MinorVersion;
        public const string Company = "示例信息技术有限公司";
        public const string Product = "BRABELIX";
        public const string Copyright = "Copyright © BRABELIX 2014 ~ 2022";
        public const string Trademark = "BRABELIX";
    }
}
