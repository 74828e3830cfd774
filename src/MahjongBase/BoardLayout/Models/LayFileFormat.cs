/*
 * Layout of lay files: two header lines, then floors of 680 characters each, which is 20 lines of
 * 34 characters at one character per column.
 */
namespace QuaneLio.MahjongBase.BoardLayout.Models {
    
    public static class LayFileFormat {

        public const int NumberOfHeaderLines   = 2;
        public const int NumberOfCharsPerFloor = 680;
        
        public const int NumberOfCharsPerLine    = 34;
        public const int NumberOfCharsPerColumns = 1;
    }
}
