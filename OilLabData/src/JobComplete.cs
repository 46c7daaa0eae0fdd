/// <summary>
/// Summary description for JobComplete.
/// </summary>
public delegate void FinishedDelegate();
