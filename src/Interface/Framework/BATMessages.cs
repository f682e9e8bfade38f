namespace Kies.Interface.Framework
{
    /// <summary>
    /// A request of the automated test (BAT) plugin to another plugin.
    /// </summary>
    public class ActionRequest
    {
        public string ActionID { get; set; }
    }

    /// <summary>
    /// The answer to an ActionRequest, sent back to the BAT plugin.
    /// </summary>
    public class ActionResponse
    {
        public ActionResponse()
        {
            Parameter = new ActionResponseParameter();
        }

        public string ActionID { get; set; }

        public ActionResponseParameter Parameter { get; private set; }
    }

    public class ActionResponseParameter
    {
        public BATErrorCode ErrorCode { get; set; }

        public string ErrorDescription { get; set; }
    }

    public enum BATErrorCode
    {
        NO_ERROR,
        REQUEST_NOT_SUPPORTED
    }
}
