namespace Zalnofen.Core.Configuration.Transport
{
    /// <summary>
    /// Sends the report; a suite's Transport tag names the class (name plus "Transport").
    /// </summary>
    public interface ITransport
    {
        Options Options { get; set; }
        void Send(Suite suite, string zipFile, string email, string type, string severity, string ticketId);
        bool CanSend(Suite suite);
    }
}
