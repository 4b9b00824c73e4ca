// Stand-in for HslCommunication's result types: the outcome of a PLC call, with an error code and
// message on failure and the value read on success.
using System;

namespace HslCommunication
{
    public class OperateResult
    {
        public bool IsSuccess { get; set; }
        public int ErrorCode { get; set; }
        public string Message { get; set; } = "";

        public OperateResult() { }

        public OperateResult(int errorCode, string message)
        {
            ErrorCode = errorCode;
            Message = message;
        }

        internal static OperateResult CreateSuccessResult()
        {
            return new OperateResult { IsSuccess = true, Message = "成功" };
        }

        public string ToMessageShowString()
        {
            return "错误代码：" + ErrorCode + Environment.NewLine + "文本描述：" + Message;
        }
    }

    public class OperateResult<T> : OperateResult
    {
        public T Content { get; set; }

        public OperateResult() { }

        public OperateResult(int errorCode, string message) : base(errorCode, message) { }

        public OperateResult(T content)
        {
            IsSuccess = true;
            Message = "成功";
            Content = content;
        }

        /// <summary> Carries a failure on, or turns a success into a result of another type. </summary>
        internal OperateResult<TOut> Then<TOut>(Func<T, TOut> convert)
        {
            return IsSuccess ? new OperateResult<TOut>(convert(Content)) : new OperateResult<TOut>(ErrorCode, Message);
        }
    }
}
