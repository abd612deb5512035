/// <summary>
/// Callback for a failure; it receives the error message text.
/// </summary>
public delegate void FailDelegate(string strError);
