/*
 * Result wrappers. ResModel carries a success flag and a message; ResData adds untyped Content and
 * ResDataT<T> adds typed Data. ResDatas is a separate lower-case code/msg/data/success envelope,
 * and PageInfo holds paging counts.
 */
namespace sw_fa_prod_selector_online.Model
{
    public class PageInfo
    {
        public int PageSize { get; set; }
        public int PageIndex { get; set; }
        public int TotalCount { get; set; }
    }

    public class ResModel
    {
        public bool Result { get; set; }
        public string Msg { get; set; }
    }

    public class ResData : ResModel
    {
        public object Content { get; set; }
    }

    public class ResDataT<T> : ResModel
    {
        public T Data { get; set; }

        /// <summary>
        /// Calling SetData() with no arguments resets the wrapper to Result false, an empty message
        /// and default(T) data, which is null for reference types.
        /// </summary>
        public void SetData(bool result = false, string message = "", T data = default(T))
        {
            this.Result = result;
            this.Data = data;
            this.Msg = message;
        }
    }

    public class ResDatas
    {
        public int code { get; set; }
        public string msg { get; set; }
        public object data { get; set; }
        public bool success { get; set; }
    }
}
