/*
 * Internal stream format selector: ZLIB, DEFLATE or GZIP, with values 1950 to 1952.
 */
namespace Ionic.Zlib
{
    internal enum ZlibStreamFlavor
    {
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952
    }
}
