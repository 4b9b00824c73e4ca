/*
 * Shared string constants: a single space and a Windows CRLF line break.
 */
namespace BaseFunction
{
    /// <summary> 代码段常用静态定义 </summary>
    class CodeDfn
    {
        public const string BlankSpace = " ";
        public const string strEnter = "\r\n";
    }
}
