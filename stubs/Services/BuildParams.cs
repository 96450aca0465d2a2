// Plain stand-in for the build's parameters, read from the build's config: an ordinary free build.
namespace AMConfigsParser
{
    public static class AMBuildParamsInside
    {
        public static string build_type = "release";
        public static string payment = "free";
    }
}
