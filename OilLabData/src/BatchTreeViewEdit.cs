/// <summary>
/// Summary description for BatchTreeViewEdit.
/// </summary>
public delegate void AddToBatchDelegate(int SampleKey);
