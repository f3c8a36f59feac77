/*
 * Shared zlib numbers: the window-bits maximum and default (both 15), status codes in which every
 * name containing ERROR is negative, and working buffer sizes of 16384 by default and 1024 at
 * minimum.
 */
namespace Ionic.Zlib
{
    public static class ZlibConstants
    {
        public const int WindowBitsMax = 15;
        public const int WindowBitsDefault = 15;
        public const int Z_OK = 0;
        public const int Z_STREAM_END = 1;
        public const int Z_NEED_DICT = 2;
        public const int Z_STREAM_ERROR = -2;
        public const int Z_DATA_ERROR = -3;
        public const int Z_BUF_ERROR = -5;
        public const int WorkingBufferSizeDefault = 16384;
        public const int WorkingBufferSizeMin = 1024;

    }
}
