/// <summary>
/// Called with the index of the dialog button that was hit.
/// </summary>
public delegate void GenericDialogResultDelegate(int buttonIndex);
