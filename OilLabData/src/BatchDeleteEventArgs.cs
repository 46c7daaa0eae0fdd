/// <summary>
/// Summary description for BatchDeleteEventArgs.
/// </summary>
public delegate void RemoveBatchDelegate();
/// <summary>
/// The selected sample is passed only by its integer key.
/// </summary>
public delegate void SelFromGridDelegate(int SampleKey);
