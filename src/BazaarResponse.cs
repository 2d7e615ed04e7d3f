/// <summary>
/// Result wrapper with a success flag and an optional message. The generic subclass adds a typed
/// body; its Error factory builds a failed response with no body, and its Success factory builds a
/// successful one with no message.
/// </summary>
public abstract class BazaarResponse
{
    private string _message;
    
    protected BazaarResponse(
        string message,
        bool successful)
    {
        this.Message = message;
        this.Successful = successful;
    }
    
    /// <summary>
    /// Passes a null message, so success-only responses have Message null.
    /// </summary>
    protected BazaarResponse(bool successful) : this(null, successful)
    {
    }

    public bool Successful { get; private set; }

    public string Message
    {
        get => this._message;
        private set => this._message = value;
    }
}

public class BazaarResponse<T> : BazaarResponse where T : class
{
    public BazaarResponse(
      string message,
      T body,
      bool successful)
      : base(message, successful)
    {
        this.Body = body;
    }
    
    public BazaarResponse(T body, bool successful) : this(null, body, successful)
    {
    }

    public T Body { get; private set; }
    
    public static BazaarResponse<T> Error(string message) => new BazaarResponse<T>(message, default(T), false);

    public static BazaarResponse<T> Success(T body) => new BazaarResponse<T>(body, true);
}
