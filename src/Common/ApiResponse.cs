namespace BLL.Common
{
    /// <summary>
    /// The envelope every backend reply comes in: whether the call worked, a message, and the data.
    /// </summary>
    public class ApiResponse<T>
    {
        public bool IsSuccess { get; set; }
        public string? Message { get; set; }
        public T? Data { get; set; }
    }
}
