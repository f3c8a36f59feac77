/*
 * Three strategies, Default, Filtered and HuffmanOnly, numbered 0 to 2.
 */
namespace Ionic.Zlib
{
    public enum CompressionStrategy
    {
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2
    }
}
