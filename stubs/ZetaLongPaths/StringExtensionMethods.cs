// Stand-in for the string helpers of ZetaLongPaths, which NuGet does not serve here: the emptiness test the callers use, over System.String.
namespace ZetaLongPaths
{
    public static class StringExtensionMethods
    {
        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);
    }
}
