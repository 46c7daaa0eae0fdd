/// <summary>
/// Summary description for EditBatchEventArgs.
/// </summary>
public delegate void RaiseUpDelegate();
/// <summary>
/// Like RaiseUpDelegate, these callbacks pass no data to their handlers.
/// </summary>
public delegate void RaiseDownDelegate();
public delegate void RaiseFinishDelegate();
