/// <summary>
/// Callback that receives a path string when an operation succeeds.
/// </summary>
public delegate void SuccessDelegate(string strPath);
